/// <summary>
/// The slot game a scene plays, and so the service its spins go to.
/// </summary>
public enum WSType
{
	VQS,
	THAPNHI,
	TQ,
	TDK
}

/// <summary>
/// Base of the slot services' actions: SDKWSBase with each game's service address.
/// </summary>
public class WSBase : SDKWSBase
{
	public const string wsVQS = "http://game.example:8998/VQSService/VQSService.svc/";
	public const string wsTNS = "http://game.example:8998/TNSService/TNSService.svc/";
	public const string wsTQS = "http://game.example:8998/TQSService/TQSService.svc/";
	public const string wsTDK = "http://game.example:8998/TDKService/TDKService.svc/";

	public WSType wsType;
}
