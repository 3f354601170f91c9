// Small working replacement for the Northwind OData service: Customers.txt as Atom, and each $batch's MERGEs.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

static class Northwind
{
	static readonly XNamespace Atom = "http://www.w3.org/2005/Atom";
	static readonly XNamespace D = "http://schemas.microsoft.com/ado/2007/08/dataservices";
	static readonly XNamespace M = "http://schemas.microsoft.com/ado/2007/08/dataservices/metadata";
	/// <summary>
	/// Only these four customer properties are served and updated, where Northwind's Customer also
	/// has address, city, country and more.
	/// </summary>
	static readonly string[] Fields = { "CustomerID", "CompanyName", "ContactName", "Phone" };

	static void Main(string[] args)
	{
		string root = args.Length > 0 ? args[0] : "http://localhost:8321/NorthwindDataService.svc/";
		var customers = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Customers.txt")).Select(l => l.Split('|')).ToList();
		var listener = new HttpListener();
		listener.Prefixes.Add(root);
		listener.Start();
		Console.WriteLine("Northwind service at " + root);
		while (true)
		{
			var context = listener.GetContext();
			string body = new StreamReader(context.Request.InputStream).ReadToEnd(), answer = "";
			var response = context.Response;
			// Every GET gets the whole Customers feed, whatever path or query options it names,
			// unlike the real service, which answers by URL.
			if (context.Request.HttpMethod == "GET")
			{
				response.ContentType = "application/atom+xml;charset=utf-8";
				answer = new XElement(Atom + "feed", new XAttribute(XNamespace.Xml + "base", root), new XAttribute(XNamespace.Xmlns + "d", D), new XAttribute(XNamespace.Xmlns + "m", M),
					new XElement(Atom + "id", root + "Customers"),
					customers.Select(c => new XElement(Atom + "entry",
						new XElement(Atom + "id", root + "Customers('" + c[0] + "')"),
						new XElement(Atom + "link", new XAttribute("rel", "edit"), new XAttribute("title", "Customer"), new XAttribute("href", "Customers('" + c[0] + "')")),
						new XElement(Atom + "category", new XAttribute("term", "NorthwindModel.Customer"), new XAttribute("scheme", "http://schemas.microsoft.com/ado/2007/08/dataservices/scheme")),
						new XElement(Atom + "content", new XAttribute("type", "application/xml"),
							new XElement(M + "properties", Fields.Select((f, i) => new XElement(D + f, c[i])))))))
					.ToString();
			}
			else
			{
				// A $batch: one changeset of MERGE requests, each with its Atom entry.
				string changeset = "changesetresponse_" + Guid.NewGuid();
				// Any other method is taken as a batch and answered 202; only MERGEs on Customers
				// are applied, and only in memory until the process ends, where the real service
				// writes to its database.
				response.StatusCode = (int)HttpStatusCode.Accepted;
				response.ContentType = "multipart/mixed; boundary=batchresponse_" + changeset;
				answer = "--batchresponse_" + changeset + "\r\nContent-Type: multipart/mixed; boundary=" + changeset + "\r\n\r\n";
				foreach (Match merge in Regex.Matches(body, @"MERGE \S*Customers\((?:'|%27)(\w+)(?:'|%27)\)[\s\S]*?Content-ID: (\d+)[\s\S]*?(<entry[\s\S]*?</entry>)"))
				{
					var customer = customers.First(c => c[0] == merge.Groups[1].Value);
					var properties = XElement.Parse(merge.Groups[3].Value).Descendants().Where(e => e.Name.Namespace == D).ToList();
					for (int i = 1; i < Fields.Length; i++)
					{
						string value = properties.First(p => p.Name.LocalName == Fields[i]).Value;
						if (value != customer[i])
							Console.WriteLine("Customers('" + customer[0] + "')." + Fields[i] + ": " + customer[i] + " -> " + value);
						customer[i] = value;
					}
					answer += "--" + changeset + "\r\nContent-Type: application/http\r\nContent-Transfer-Encoding: binary\r\n\r\nHTTP/1.1 204 No Content\r\nContent-ID: "
						+ merge.Groups[2].Value + "\r\nDataServiceVersion: 1.0;\r\n\r\n";
				}
				answer += "--" + changeset + "--\r\n--batchresponse_" + changeset + "--\r\n";
			}
			response.AddHeader("DataServiceVersion", "1.0;");
			byte[] bytes = Encoding.UTF8.GetBytes(answer);
			response.OutputStream.Write(bytes, 0, bytes.Length);
			response.Close();
		}
	}
}
