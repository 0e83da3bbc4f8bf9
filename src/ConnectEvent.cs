/*
 * Integer codes 0 to 8 for connection, server and master-server events; each value is distinct, so
 * one int can name exactly one event.
 */
using UnityEngine;

public static class ConnectEvent
{
    public const int connectedToServer = 0;
    public const int disconnectedFromServer = 1; 
	public const int failedToConnect = 2;

	public const int playerConnected = 3;
    public const int playerDisconnected = 4;

	public const int serverInitialized = 5;

	public const int failedToConnectToMasterServer = 6;
	public const int masterServerEvent = 7;

	public const int returnCreateResult = 8;
}
