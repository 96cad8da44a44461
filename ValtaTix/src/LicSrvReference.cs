/*
 * Maps each licence-server operation onto SoapHttpClientProtocol.Invoke, which takes the operation
 * name and the arguments in order. The request goes out as document-style SOAP in the
 * urn:licServer namespace. The reply comes back as an object array: its first element is the
 * return value and the later ones fill the out parameters in the order declared. Every client
 * takes its address from one static field, read once. Calls are synchronous and throw the
 * protocol's exceptions on transport errors or SOAP faults, while refusals by the service come
 * back as a fault string.
 */
using System.ComponentModel;
using System.Configuration;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace com.peltavo.licsrv
{
    /// <summary>
    /// Client proxy of the licence server's SOAP service, one method a call. The address is the
    /// licServerUrl setting of the program's configuration file.
    /// </summary>
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "licServerBinding", Namespace = "urn:licServer")]
    public class licServer : SoapHttpClientProtocol
    {
        // Read once, before the first client is made: under Mono that switches the process to
        // System.Web's configuration, which does not hold the program's appSettings.
        private static readonly string ConfiguredUrl = ConfigurationManager.AppSettings["licServerUrl"];

        public licServer()
        {
            // AppSettings gives null when the setting is absent, and then Url must be set on the
            // client before any call.
            this.Url = ConfiguredUrl;
        }

        [SoapDocumentMethod("urn:licServer#login", RequestNamespace = "urn:licServer", ResponseNamespace = "urn:licServer")]
        [return: XmlElement("session")]
        public string login(string login, string password, string api_version, out string fault)
        {
            // The reply holds the session first and the fault second, and Invoke returns them in
            // that order; the tests expect a null session when the reply carries only a fault.
            object[] results = this.Invoke("login", new object[] { login, password, api_version });
            fault = (string)results[1];
            return (string)results[0];
        }

        [SoapDocumentMethod("urn:licServer#logout", RequestNamespace = "urn:licServer", ResponseNamespace = "urn:licServer")]
        [return: XmlElement("fault")]
        public string logout(string session)
        {
            object[] results = this.Invoke("logout", new object[] { session });
            return (string)results[0];
        }

        [SoapDocumentMethod("urn:licServer#getAppSearchInfo", RequestNamespace = "urn:licServer", ResponseNamespace = "urn:licServer")]
        [return: XmlElement("search_type")]
        public string getAppSearchInfo(string session, string application, out string p1, out string fault)
        {
            object[] results = this.Invoke("getAppSearchInfo", new object[] { session, application });
            p1 = (string)results[1];
            fault = (string)results[2];
            return (string)results[0];
        }

        [SoapDocumentMethod("urn:licServer#setLicenseRequest", RequestNamespace = "urn:licServer", ResponseNamespace = "urn:licServer")]
        [return: XmlElement("fault")]
        public string setLicenseRequest(string session, string key, string host_id, string host_name, addressStruct address)
        {
            // The address structure goes out as a nested element, and only a fault string comes
            // back.
            object[] results = this.Invoke("setLicenseRequest", new object[] { session, key, host_id, host_name, address });
            return (string)results[0];
        }

        [SoapDocumentMethod("urn:licServer#getLicense", RequestNamespace = "urn:licServer", ResponseNamespace = "urn:licServer")]
        [return: XmlElement("license")]
        public string getLicense(string session, string key, out string fault)
        {
            object[] results = this.Invoke("getLicense", new object[] { session, key });
            fault = (string)results[1];
            return (string)results[0];
        }

        [SoapDocumentMethod("urn:licServer#getKeyInfo", RequestNamespace = "urn:licServer", ResponseNamespace = "urn:licServer")]
        [return: XmlElement("key_info")]
        public isKeyStruct getKeyInfo(string session, string key, out string template_id, out string error, out string key_type, out string application_id, out string fault)
        {
            // The reply has six parts: the key_info structure first, then five strings that fill
            // the out parameters in the order declared.
            object[] results = this.Invoke("getKeyInfo", new object[] { session, key });
            template_id = (string)results[1];
            error = (string)results[2];
            key_type = (string)results[3];
            application_id = (string)results[4];
            fault = (string)results[5];
            return (isKeyStruct)results[0];
        }
    }

    /// <summary>
    /// XmlSerializer writes this as the address argument of setLicenseRequest; each public field
    /// becomes an element of the same name in urn:licServer, and null fields are left out.
    /// </summary>
    [XmlType(Namespace = "urn:licServer")]
    public class addressStruct
    {
        public string salutation;
        public string first_name;
        public string second_name;
        public string last_name;
        public string customer_no;
        public string email;
        public string work_phone;
        public string fax;
        public string pager;
        public string mobile;
        public string company;
        public string organization;
        public string job_function;
        public string street_addr;
        public string po_box;
        public string zip_po_box;
        public string zip_city;
        public string city;
        public string state_or_province;
        public string country;
        public string web_page;
    }

    /// <summary>
    /// Read from the key_info element that getKeyInfo returns; an element missing from the reply
    /// leaves its boolean false.
    /// </summary>
    [XmlType(Namespace = "urn:licServer")]
    public class isKeyStruct
    {
        public bool valid;
        public bool isEnabled;
    }
}
