/*
 * Routes key lookups through one replaceable static MemAccesor; the default instance answers every
 * key with an empty string until SetMemAccsor installs a subclass overriding Get.
 */
namespace Shared
{
    public class MemInterface
    {
        public static MemAccesor _accesor = new MemAccesor();

        /// <summary>
        /// Replaces the accessor for the whole process; passing null makes every later Get throw
        /// NullReferenceException.
        /// </summary>
        public static void SetMemAccsor(MemAccesor accesor)
        {
            _accesor = accesor;
        }

        public static string Get(string key)
        {
            return _accesor.Get(key);
        }
    }

    public class MemAccesor
    {
        public virtual string Get(string key)
        {
            return string.Empty;
        }
    }
}
