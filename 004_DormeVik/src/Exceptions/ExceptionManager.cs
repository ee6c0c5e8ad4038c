/*
 * Writes a snapshot of an exception to its own XML file under the configuration directory's
 * Exceptions folder. ReportException builds an exception root element that carries the user, the
 * time and the exception type. It then adds the message, stack, source, method, declaring type,
 * inner exception and full text. When an HTTP context is available, it also dumps session, query
 * string, form and server variables as key/value entries. Each risky read sits in its own empty
 * catch, so a failing part leaves its element empty or absent instead of stopping the report.
 * Where files land depends on ConfigurationManager.ConfigurationDirectory.
 */
using System;
using System.Security.Principal;
using DormeVik.Management;
using System.Xml;
using System.Web;

namespace DormeVik.Exceptions
{
    public class ExceptionManager
    {
        public ExceptionManager()
        {
        }

        public static void ReportException(Exception ex)
        {
            // ASP.NET raises ThreadAbortException on Response.End and Response.Redirect, so these
            // aborts are not written out as errors.
            if (ex is System.Threading.ThreadAbortException)
                return;

            XmlDocument errDoc = new XmlDocument();

            errDoc.LoadXml("<exception></exception>");
            // HttpContext.Current is null outside a request, so a report from a background thread
            // goes on without any web data.
            HttpContext context = null;
            try
            {
                context = HttpContext.Current;
            }
            catch { }

            // Page errors arrive wrapped in HttpUnhandledException, so the inner exception is
            // reported instead and type, message and stack describe the real failure.
            if (ex is HttpUnhandledException)
            {
                ex = ex.InnerException;
            }
            if (context != null)
            {
                try
                {
                    // User or Identity can be null, for example for anonymous requests; the
                    // exception is swallowed and the user attribute is left off.
                    errDoc.DocumentElement.SetAttribute("user", context.User.Identity.Name);
                }
                catch { }
            }
            // Uses the current culture's date format, so the text varies between machines; the
            // file name's Ticks give a sortable time.
            errDoc.DocumentElement.SetAttribute("dateTime", DateTime.Now.ToString());
            errDoc.DocumentElement.SetAttribute("type", ex.GetType().Name);
            XmlElement message = errDoc.CreateElement("message");
            XmlElement stack = errDoc.CreateElement("stack");
            XmlElement source = errDoc.CreateElement("source");
            XmlElement method = errDoc.CreateElement("method");
            XmlElement objectElem = errDoc.CreateElement("object");

            XmlElement inner = errDoc.CreateElement("innerException");
            XmlElement text = errDoc.CreateElement("text");

            // Each field is filled in turn; a never-thrown exception has no stack or TargetSite,
            // and those elements stay empty.
            try
            {
                // If any property read throws, the elements after it stay empty, but all seven are
                // still appended below.
                message.InnerText = ex.Message;
                stack.InnerText = ex.StackTrace;
                source.InnerText = ex.Source;
                method.InnerText = ex.TargetSite?.Name;
                objectElem.InnerText = ex.TargetSite?.DeclaringType?.FullName;
                if (ex.InnerException != null)
                    inner.InnerText = ex.InnerException.ToString();
                text.InnerText = ex.ToString();
            }
            catch { }
            // The seven elements are appended even when empty, so readers of the file can rely on
            // the same child layout.
            errDoc.DocumentElement.AppendChild(message);
            errDoc.DocumentElement.AppendChild(stack);
            errDoc.DocumentElement.AppendChild(source);
            errDoc.DocumentElement.AppendChild(method);
            errDoc.DocumentElement.AppendChild(objectElem);
            errDoc.DocumentElement.AppendChild(inner);
            errDoc.DocumentElement.AppendChild(text);

            if (context != null)
            {
                XmlElement session = errDoc.CreateElement("session");
                try
                {
                    if (context.Session != null)
                    {
                        foreach (string key in context.Session.Keys)
                        {
                            XmlElement entryElem = errDoc.CreateElement("entry");
                            entryElem.SetAttribute("key", key);
                            object tmp = context.Session[key];
                            // A null session value is listed with an empty value.
                            entryElem.SetAttribute("value", context.Server.HtmlEncode(Convert.ToString(tmp)));
                            session.AppendChild(entryElem);
                        }
                    }
                }
                catch { }
                errDoc.DocumentElement.AppendChild(session);
                XmlElement query = errDoc.CreateElement("query");
                try
                {
                    if (context.Request.QueryString != null)
                    {
                        foreach (string key in context.Request.QueryString.Keys)
                        {
                            XmlElement entryElem = errDoc.CreateElement("entry");
                            entryElem.SetAttribute("key", key);
                            // HtmlEncode runs before SetAttribute, and saving escapes again: a
                            // value a<b is held as a&lt;b and written to disk as a&amp;lt;b.
                            entryElem.SetAttribute("value", context.Server.HtmlEncode(context.Request.QueryString[key]));
                            query.AppendChild(entryElem);
                        }
                    }
                }
                catch { }
                errDoc.DocumentElement.AppendChild(query);
                try
                {
                    // Unlike session, query and server, the form element is created and appended
                    // inside the try, so a failing Form read leaves no form element at all.
                    XmlElement form = errDoc.CreateElement("form");
                    if (context.Request.Form != null)
                    {
                        foreach (string key in context.Request.Form.Keys)
                        {
                            XmlElement entryElem = errDoc.CreateElement("entry");
                            entryElem.SetAttribute("key", key);
                            entryElem.SetAttribute("value", context.Server.HtmlEncode(context.Request.Form[key]));
                            form.AppendChild(entryElem);
                        }
                    }
                    errDoc.DocumentElement.AppendChild(form);
                }
                catch { }
                XmlElement server = errDoc.CreateElement("server");
                try
                {
                    // Enumerating ServerVariables yields the variable names, which then index
                    // their values.
                    foreach (string str in context.Request.ServerVariables)
                    {
                        XmlElement entryElem = errDoc.CreateElement("entry");
                        entryElem.SetAttribute("key", str);
                        entryElem.SetAttribute("value", context.Server.HtmlEncode(context.Request.ServerVariables[str]));
                        server.AppendChild(entryElem);
                    }
                }
                catch { }
                errDoc.DocumentElement.AppendChild(server);
            }

            // Ticks plus a fresh GUID keeps names unique even for two reports in the same tick, in
            // the form ticks-guid.xml; Save does not create folders, so the Exceptions folder has
            // to exist.
            string filePath = ConfigurationManager.ConfigurationDirectory + @"\Exceptions\" + DateTime.Now.Ticks.ToString() +
                "-" + Guid.NewGuid().ToString() + ".xml";
            errDoc.Save(filePath);
        }
    }
}
