/*
 * Connection states with implicit values, INIT at 0 through CONNECT_FAIL at 7; inserting a member
 * shifts every later value.
 */
namespace Network {

    public enum ClientState
	{
		INIT,
		CONNECTING,
		CONNECTED,
		READY,
		DISCONNECT,
		RECONNECTED,
		DEATH,
		CONNECT_FAIL,

	}

}
