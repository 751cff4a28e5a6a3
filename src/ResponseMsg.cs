/// <summary>
/// A leaderboard server answer: errorCode 0 on success, else an eErrorCodes value; data is the
/// answer's JSON text.
/// </summary>
public class ResponseMsg {
	public int errorCode;
	public string data;
}
