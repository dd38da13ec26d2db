using UnityEngine;
using Xunit;

public class SingletonTests : EngineTest
{
	public class Plain { }

	public class Manager : SingletonMonoBehaviour<Manager>
	{
		public int inits;
		/// <summary>
		/// Counted to show Instance runs Init once when it creates the object.
		/// </summary>
		public override void Init() { inits++; }
	}

	public class Registered : SingletonComponent<Registered> { }

	public class Receiver : MonoBehaviour
	{
		public int pings;
		/// <summary>
		/// Private, but reached by name through SendMessage.
		/// </summary>
		void Ping() { pings++; }
	}

	[Fact]
	public void SingletonsGiveOneInstanceAndASecondMonoBehaviourCopyDestroysItsObject()
	{
		Assert.Same( Singleton<Plain>.Instance, Singleton<Plain>.Instance );

		Manager created = Manager.Instance;
		Assert.NotNull( created );
		Assert.Same( created, Manager.Instance );
		Assert.Equal( 1, created.inits );

		var second = new GameObject( "second" );
		second.AddComponent<Manager>();
		// Destroy takes effect only at the end of the frame, so a step is needed before the second
		// object reads as gone.
		Engine.Step();
		Assert.False( second );
		Assert.Same( created, Manager.Instance );

		Object.Destroy( created.gameObject );
		Engine.Step();
		// Once the first instance is destroyed, the next component added becomes the instance.
		var inScene = new GameObject( "scene" ).AddComponent<Manager>();
		Assert.Same( inScene, Manager.Instance );

		var first = new GameObject( "a" ).AddComponent<Registered>();
		// With this type, the newest component wins. Destroying an older one leaves it in place,
		// and destroying it leaves null.
		var later = new GameObject( "b" ).AddComponent<Registered>();
		Assert.Same( later, Registered.Instance );
		Object.Destroy( first.gameObject );
		Engine.Step();
		Assert.Same( later, Registered.Instance );
		Object.Destroy( later.gameObject );
		Engine.Step();
		Assert.Null( Registered.Instance );
	}

	[Fact]
	public void DebugSendMessageSendsOnEveryEnable()
	{
		var go = new GameObject( "debug" );
		// Inactive, so nothing is sent before the message name is set. Two enables give two pings.
		go.SetActive( false );
		var receiver = go.AddComponent<Receiver>();
		go.AddComponent<DebugSendMessage>().message = "Ping";
		go.SetActive( true );
		go.SetActive( false );
		go.SetActive( true );
		Assert.Equal( 2, receiver.pings );
	}
}
