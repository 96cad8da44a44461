// Stand-in for the maker's licence server, which can't be had here. It answers the SOAP calls
// of com.peltavo.licsrv.licServer on the address of the licServerUrl setting, and, like any
// licence server stand-in, always refuses: every login gets no session and the fault 301
// (LoginInvalid), so no call after the login is reached and no licence is ever given.
using System;
using System.Configuration;
using System.Net;
using System.Text;
using System.Xml;

static class Program
{
    const string SOAP_NS = "http://schemas.xmlsoap.org/soap/envelope/";

    static void Main()
    {
        Uri url = new Uri(ConfigurationManager.AppSettings["licServerUrl"]);
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(url.GetLeftPart(UriPartial.Authority) + "/");
        listener.Start();
        Console.WriteLine("licsrv stand-in listening on " + url);
        while (true)
        {
            HttpListenerContext ctx = listener.GetContext();
            XmlDocument request = new XmlDocument();
            string body;
            try
            {
                request.Load(ctx.Request.InputStream);
                XmlElement call = (XmlElement)request.GetElementsByTagName("Body", SOAP_NS)[0].FirstChild;
                Console.WriteLine("call " + call.LocalName);
                if (call.LocalName == "login")
                {
                    ctx.Response.StatusCode = 200;
                    body = "<" + call.LocalName + "Response xmlns=\"" + call.NamespaceURI + "\"><fault>301</fault></" + call.LocalName + "Response>";
                }
                else
                {
                    // Nothing is reached without a session.
                    ctx.Response.StatusCode = 500;
                    body = "<soap:Fault><faultcode>soap:Client</faultcode><faultstring>session invalid</faultstring></soap:Fault>";
                }
            }
            catch (Exception e)
            {
                ctx.Response.StatusCode = 500;
                body = "<soap:Fault><faultcode>soap:Client</faultcode><faultstring>" + System.Security.SecurityElement.Escape(e.Message) + "</faultstring></soap:Fault>";
            }
            byte[] reply = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + SOAP_NS + "\"><soap:Body>" + body + "</soap:Body></soap:Envelope>");
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.ContentLength64 = reply.Length;
            ctx.Response.OutputStream.Write(reply, 0, reply.Length);
            ctx.Response.Close();
        }
    }
}
