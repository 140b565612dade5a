/*
 * Wraps Unity's legacy network diagnostics. Static helpers turn ping values and disconnection or
 * connection error codes into display strings, and a one-shot NAT check only logs its result. The
 * instance-level TestConnection keeps its progress in private fields between calls.
 * Network.TestConnection runs asynchronously and reports Undetermined while it is still working,
 * so TestConnection is written to be polled repeatedly. Its status strings go only to the log.
 */
using UnityEngine;

public class ConnectionUtils
{
    /// <summary>
    /// Cleared once a final result is reached; checked after the switch to choose the NAT advice
    /// message.
    /// </summary>
    private bool Testing;
    /// <summary>
    /// True while the fallback NAT test started after a blocked port is pending, so later polls
    /// wait instead of starting it again.
    /// </summary>
    private bool TestingIP;
    /// <summary>
    /// Deadline in Time.time seconds for the blocked-port fallback, set to the current time plus
    /// 10.
    /// </summary>
    private float Timer;
    /// <summary>
    /// Whether the final result calls for NAT punchthrough; decides which shouldEnableNATMessage is
    /// written.
    /// </summary>
    private bool useNat;
    private string TestResults = "Detetcting NAT capabilities...";
    private string shouldEnableNATMessage = "...";
    private string IPStatus = "...";

    #region Network Players
    /// <summary>
    /// Converts Unity's integer ping for that player into a decimal string for display.
    /// </summary>
    public static string GetAvaragePing(NetworkPlayer networkPlayer) {
        return Network.GetAveragePing(networkPlayer).ToString();
    }

    public static string GetLastPing(NetworkPlayer networkPlayer) {
        return Network.GetLastPing(networkPlayer).ToString();
    }
    #endregion

    #region ConnectionTesting
    public static bool HavePublicAddress() {
        return Network.HavePublicAddress();
    }

    /// <summary>
    /// Logs the result of a single call without polling, so a call made while the test is still
    /// running may log only "Undetermined". The two private-IP statuses produce no log line.
    /// </summary>
    public static void CheckNatCapability() {
        ConnectionTesterStatus ConTestResult = Network.TestConnection();

        Debug.Log("CheckNatCapability():");
        switch (ConTestResult) {
            case ConnectionTesterStatus.Error:
                Debug.Log("Error");
                break;
            case ConnectionTesterStatus.Undetermined:
                Debug.Log("Undetermined");
                break;
            case ConnectionTesterStatus.PrivateIPNoNATPunchthrough:
                break;
            case ConnectionTesterStatus.PrivateIPHasNATPunchThrough:
                break;
            case ConnectionTesterStatus.PublicIPIsConnectable:
                Debug.Log("PublicIPIsConnectable");
                break;
            case ConnectionTesterStatus.PublicIPPortBlocked:
                Debug.Log("PublicIPPortBlocked");
                break;
            case ConnectionTesterStatus.PublicIPNoServerStarted:
                Debug.Log("PublicIPNoServerStarted");
                break;
            case ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted:
                Debug.Log("LimitedNATPunchthroughPortRestricted");
                break;
            case ConnectionTesterStatus.LimitedNATPunchthroughSymmetric:
                Debug.Log("LimitedNATPunchthroughSymmetric");
                break;
            case ConnectionTesterStatus.NATpunchthroughFullCone:
                Debug.Log("NATpunchthroughFullCone");
                break;
            case ConnectionTesterStatus.NATpunchthroughAddressRestrictedCone:
                Debug.Log("NATpunchthroughAddressRestrictedCone");
                break;
        }
    }

    /// <summary>
    /// Any reason other than the two named ones yields the generic error text.
    /// </summary>
    public static string StringFromNetworkDisconnection(NetworkDisconnection info) {
        switch (info)
        {
            case NetworkDisconnection.LostConnection:
                return "Connection lost";
            case NetworkDisconnection.Disconnected:
                return "You have disconnected from server";
            default:
                return "Error has occured";
        }
    }

    /// <summary>
    /// Codes not listed, including NoError, fall through to the generic message.
    /// </summary>
    public static string StringFromNetworkConnectionError(NetworkConnectionError error)
    {
        switch (error)
        {
            case NetworkConnectionError.CreateSocketOrThreadFailure:
                return "Create socket or thread failure";
            case NetworkConnectionError.ConnectionFailed:
                return "Connection has failed";
            case NetworkConnectionError.AlreadyConnectedToAnotherServer:
                return "You are already connected to another server";
            case NetworkConnectionError.AlreadyConnectedToServer:
                return "You are already connected to server";
            case NetworkConnectionError.TooManyConnectedPlayers:
                return "Too many connected players to room";
            case NetworkConnectionError.EmptyConnectTarget:
                return "Empty connect target";
            case NetworkConnectionError.NATTargetNotConnected:
                // The machine we are trying to connect to is not connected to the NAT facilitator server.
                return "NAT target is not connected";
            case NetworkConnectionError.NATTargetConnectionLost:
                // Our connection to the NAT target machine was lost while trying to connect.
                // Check connectionTesterStatus for NAT debugging information.
                return "NAT target connection lost";
            case NetworkConnectionError.NATPunchthroughFailed:
                return "NAT punchthrough has failed";

            default:
                return "Error has occured";
        }
    }


    /// <summary>
    /// Each call polls the test once. Transient results leave Testing unchanged so that polling
    /// continues. Final results clear Testing and set useNat, which then selects the advice strings
    /// logged at the end.
    /// </summary>
    void TestConnection() {
        // Start/Poll the connection test, report the results in a label and react to the results accordingly
        ConnectionTesterStatus ConTestResult = Network.TestConnection();
        switch (ConTestResult)
        {
            case ConnectionTesterStatus.Error:
                TestResults = "Error determining NAT funtionality";
                Testing = false;
                break;

            case ConnectionTesterStatus.Undetermined:
                TestResults = "Undetermined NAT functionality";
                Testing = false;
                break;
            // Both private-IP results jump to default, which records the raw status and leaves
            // Testing as it is.
            case ConnectionTesterStatus.PrivateIPNoNATPunchthrough:
                goto default;
            case ConnectionTesterStatus.PrivateIPHasNATPunchThrough:
                goto default;
            case ConnectionTesterStatus.PublicIPIsConnectable:
                TestResults = "Connectable IP address.";
                useNat = false;
                Testing = false;
                break;
            // Handled in two steps. The first poll starts a NAT test and a 10-second deadline.
            // Later polls that still report a blocked port do nothing until Time.time passes the
            // deadline; then NAT is chosen and testing ends. For example, first seen at Time.time
            // 3.0 sets Timer to 13.0, and a poll at 13.1 finishes.
            case ConnectionTesterStatus.PublicIPPortBlocked:
                TestResults = "Non-connectable public IP address (port blocked), running a server is impossible.";
                useNat = false;
                if (!TestingIP)
                {
                    ConTestResult = Network.TestConnectionNAT();
                    TestingIP = true;
                    IPStatus = "Trying to bypass blocked IP";
                    Timer = Time.time + 10;
                }
                else if (Time.time > Timer)
                {
                    TestingIP = false;
                    useNat = true;
                    Testing = false;
                }
                break;
            // No flags change here, so this status keeps the test active until it is rerun after a
            // server has started.
            case ConnectionTesterStatus.PublicIPNoServerStarted:
                TestResults = "Public IP address but server not initialized, it must be started to check server accessibility. Restart connection test when ready.";
                break;
            case ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted:
                TestResults = "Limited NAT punchthrough capabilities. Cannot connect to all types of NAT servers. Running a server is ill advised as not everyone can connect.";
                useNat = true;
                Testing = false;
                break;
            case ConnectionTesterStatus.LimitedNATPunchthroughSymmetric:
                TestResults = "Limited NAT punchthrough capabilities. Cannot connect to all types of NAT servers. Running a server is ill advised as not everyone can connect.";
                useNat = true;
                Testing = false;
                break;
            // Both cone types count as full punchthrough and share one message.
            case ConnectionTesterStatus.NATpunchthroughAddressRestrictedCone:
            case ConnectionTesterStatus.NATpunchthroughFullCone:
                TestResults = "NAT punchthrough capable. Can connect to all servers and receive connections from all clients. Enabling NAT punchthrough functionality.";
                useNat = true;
                Testing = false;
                break;
            default:
                TestResults = "Error in test, got " + ConTestResult;
                break;
        }
        // stop retesting the connection once a non-transient results is returned
        if (!Testing)
        {
            if (useNat)
            {
                shouldEnableNATMessage = "NAT enabling advised when starting server ";
            }
            else
            {
                // IPStatus is marked done only on the non-NAT path.
                shouldEnableNATMessage = "NAT unneeded";
                IPStatus = "Done testing";
            }
        }

        Debug.Log("Test results: " + TestResults);
        Debug.Log("Should enable NAT Message: " + shouldEnableNATMessage);
        Debug.Log("IP Status: " + IPStatus);
    }
    #endregion
}
