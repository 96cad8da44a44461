/*
 * Runs CliWsdl against a local HttpListener that acts as a proxy. The first request gets HTTP 407
 * with a Basic challenge, and the OnProxyAuthRequest handler supplies credentials. The client is
 * then expected to send the login once more and read the fault from the second reply.
 */
using System.Net;
using System.Text;
using System.Threading;
using Xunit;

namespace ValtaTix.Tests
{
    public class LicServerTests
    {
        [Fact]
        public void ProxyAuthRequestIsRaisedOnceAndTheLoginMadeAgain()
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:8732/");
            listener.Start();
            int requests = 0;
            Thread proxy = new Thread(() =>
            {
                // GetContext blocks, so the listener runs on its own thread while the test thread
                // makes the synchronous login call.
                HttpListenerContext first = listener.GetContext();
                requests++;
                first.Response.StatusCode = 407;
                first.Response.AddHeader("Proxy-Authenticate", "Basic realm=\"proxy\"");
                first.Response.Close();
                HttpListenerContext second = listener.GetContext();
                requests++;
                byte[] reply = Encoding.UTF8.GetBytes("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                    + "<loginResponse xmlns=\"urn:licServer\"><fault>301</fault></loginResponse></soap:Body></soap:Envelope>");
                second.Response.ContentType = "text/xml; charset=utf-8";
                second.Response.OutputStream.Write(reply, 0, reply.Length);
                second.Response.Close();
            });
            proxy.Start();

            CliWsdl client = new CliWsdl();
            client.Url = "http://127.0.0.1:8732/licsrv";
            int asked = 0;
            client.OnProxyAuthRequest += () =>
            {
                asked++;
                client.SetProxyAuth("proxyuser", "proxypass");
            };
            string fault;
            string session = client.login("user", "secret", "1", out fault);
            // Join also makes the counter written on the listener thread visible to the asserts
            // that follow.
            proxy.Join();
            listener.Close();

            Assert.Equal(1, asked);
            Assert.Equal(2, requests);
            Assert.Null(session);
            Assert.Equal("301", fault);
            // The credentials are expected on the process-wide default proxy, not only on this one
            // client.
            Assert.Equal("proxyuser", ((NetworkCredential)WebRequest.DefaultWebProxy.Credentials).UserName);
        }
    }
}
