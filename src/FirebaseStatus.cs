/// <summary>
/// Stages and outcomes reported by the Firebase setup and remote-config fetch.
/// </summary>
public enum FirebaseStatus
{
	Faulted,
	Checking,
	Available,
	Initialing,
	Initialized,
	UnkownError,
	Canceled,
	Completed,
	TimeOut,
	Getting
}
