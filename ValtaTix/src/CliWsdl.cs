/*
 * Wraps the generated licServer client so that a failed login can prompt for proxy credentials and
 * then try again. When the first login throws a WebException with HTTP 407, OnProxyAuthRequest is
 * raised so a subscriber can call SetProxyAuth, and then login runs a second time.
 */
using System;
using System.Runtime.Remoting.Messaging;
using System.Net;

namespace ValtaTix
{
    class CliWsdl : com.peltavo.licsrv.licServer
    {
        public delegate void ProxyAuthEvent();
        public event ProxyAuthEvent OnProxyAuthRequest;

        public CliWsdl()
        {
        }

        new public String login(String pLogin, String pPasswd, String pApiVersion, out String pFault)
        {
            try
            {
                return base.login(pLogin, pPasswd, pApiVersion, out pFault);
            }
            catch (WebException e)
            {
                if (e.Response != null)
                {
                    if (((HttpWebResponse)e.Response).StatusCode == System.Net.HttpStatusCode.ProxyAuthenticationRequired)
                    {
                        OnProxyAuthRequest();
                    }
                }
            }
            // Reached after any WebException, 407 or not, and after a 407 whose handler did
            // nothing; an exception from this second call goes to the caller.
            return base.login(pLogin, pPasswd, pApiVersion, out pFault);
        }
        public void SetProxyAuth(string pLogin, string pPasswd)
        {
            // Sets credentials on the process-wide default proxy, so every later request that uses
            // it is affected, not only this client.
            WebRequest.DefaultWebProxy.Credentials = new NetworkCredential(pLogin, pPasswd);
        }
    }
}
