/*
 * Checks network reachability by sending one ping to a fixed host name. Only a successful reply
 * counts as a working connection.
 */
using System;
using System.Net.NetworkInformation;

namespace Prirerix
{
    public class BaglantiKontrolu
    {

        private static bool BaglantiKontrol()
        {
            try
            {
                using (Ping myPing = new Ping())
                {
                    String host = "google.com";
                    byte[] buffer = new byte[32];
                    int timeout = 1000;
                    PingOptions pingOptions = new PingOptions();
                    // Send blocks for at most the 1000 ms timeout and carries a 32-byte payload.
                    PingReply reply = myPing.Send(host, timeout, buffer, pingOptions);
                    return (reply.Status == IPStatus.Success);
                }
            }
            catch (Exception)
            {
                // Any exception while creating or sending the ping is reported as no connection.
                return false;
            }
        }

        public static bool BaglantiVarmi()
        {
            if (BaglantiKontrolu.BaglantiKontrol())
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
