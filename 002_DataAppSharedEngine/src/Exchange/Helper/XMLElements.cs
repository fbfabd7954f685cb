/*
 * Builds XML fragments as strings: a declaration with the root start tag, start and end tags,
 * attributes and single-value fields. Element and attribute names pass through CleanElementName
 * and values through XmlSerialization.EncodeXmlString. All builders share one StringBuilder, which
 * each one clears first.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.WEB.Common;

namespace DataApp.Shared.Engine.Exchange.Helper {

	public class XMLElements {

		private readonly string _newLine;
		private readonly Regex _reCleanElement = new Regex("[^A-Za-z0-9-_]", RegexOptions.Compiled);
		private readonly StringBuilder _sbBuffer = new StringBuilder();

		public XMLElements(LineBreak.Format lineSeperator) {
			_newLine = LineBreak.FormatToString(lineSeperator);
		}

		public string GetDocumentOpen(string tagName, Encoding encText) {
			StartBuild();
			Append("<?xml version=\"1.0\" encoding=\"");
			Append(encText.WebName);
			AppendLine("\" standalone=\"yes\"?>");
			Append("<");
			Append(CleanElementName(tagName));
			AppendLine(">");
			return EndBuild();
		}

		/// <summary>
		/// Leaves the tag unfinished so GetAttribute results can follow and GetTagClose can end it
		/// as an empty element. The attribute text has no leading space, so the caller must
		/// separate the parts.
		/// </summary>
		public string GetTagOpen(string tagName) {
			StartBuild();
			Append("<");
			Append(CleanElementName(tagName));
			return EndBuild();
		}

		public string GetAttribute(string attrName, string attrValue) {
			StartBuild();
			Append(CleanElementName(attrName));
			Append("=\"");
			Append(XmlSerialization.EncodeXmlString(attrValue));
			Append("\"");
			return EndBuild();
		}

		public string GetTagClose() {
			return "/>";
		}

		public string GetField(string fieldName, string fieldValue) {
			string elementName = CleanElementName(fieldName);

			StartBuild();
			Append("<");
			Append(elementName);

			// Null or whitespace-only values give an empty element such as <Total/>, while the
			// value "5" under "Total Qty" gives <TotalQty>5</TotalQty>.
			if (string.IsNullOrWhiteSpace(fieldValue)) {
				Append("/>");
			} else {
				Append(">");
				Append(XmlSerialization.EncodeXmlString(fieldValue));
				Append("</");
				Append(elementName);
				Append(">");
			}

			return EndBuild();
		}

		public string GetElementOpen(string tagName) {
			StartBuild();
			Append("<");
			Append(CleanElementName(tagName));
			Append(">");
			return EndBuild();
		}

		public string GetElementClose(string tagName) {
			StartBuild();
			Append("</");
			Append(CleanElementName(tagName));
			Append(">");
			return EndBuild();
		}

		private void StartBuild() {
			_sbBuffer.Length = 0;
		}

		private void Append(string value) {
			_sbBuffer.Append(value);
		}

		private void AppendLine(string value) {
			_sbBuffer.Append(value);
			_sbBuffer.Append(_newLine);
		}

		private string EndBuild() {
			string result = _sbBuffer.ToString();

			_sbBuffer.Length = 0;

			return result;
		}

		/// <summary>
		/// Deletes every character outside the regex class rather than replacing it, so "Order
		/// Date" becomes OrderDate.
		/// </summary>
		private string CleanElementName(string strName) {
			return _reCleanElement.Replace(strName, string.Empty);
		}
	}
}
