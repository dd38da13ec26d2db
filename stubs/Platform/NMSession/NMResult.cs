// Stand-in for the platform SDK's NMResult: the outcome of a session call.
public class NMResult
{
	public int Code;
	public string Message = string.Empty;

	public bool IsSuccess() { return Code == 0; }
}
