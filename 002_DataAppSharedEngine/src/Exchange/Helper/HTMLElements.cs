/*
 * Builds the fixed pieces of an HTML page as strings: the head with charset, generator and author
 * meta tags, an embedded style block and the closing tags, plus a helper that turns line breaks
 * into <BR>. Every public builder clears one shared StringBuilder, appends tab-indented lines
 * ending in the configured line break, and returns its text, so an instance builds one fragment at
 * a time. The last line of each fragment has no line break, which leaves the separator to the
 * caller.
 */
using System;
using System.Diagnostics;
using System.Text;

using WelmeLio.Core.Text.Extensions;

namespace DataApp.Shared.Engine.Exchange.Helper {

	public class HTMLElements {

		private readonly string _newLine;
		private readonly StringBuilder _sbBuffer = new StringBuilder();


		public HTMLElements(LineBreak.Format lineSeperator) {
			_newLine = LineBreak.FormatToString(lineSeperator);
		}

		public string GetPageOpen(Encoding encText) {
			Process pCurrentProduct = Process.GetCurrentProcess();

			StartBuild();
			AppendLine("<!DOCTYPE html>");
			AppendLine("<HTML>");
			AppendLine("<HEAD>");

			AppendLine(1, "<TITLE></TITLE>");
			// The charset comes from the encoding's WebName, for example utf-8 for UTF-8. The
			// generator is the current process name and the author is Environment.UserName, both
			// inserted as they are.
			Append(1, "<META HTTP-EQUIV=\"Content-Type\" CONTENT=\"text/html; charset="); Append(encText.WebName); AppendLine("\">");
			Append(1, "<META NAME=\"Generator\" CONTENT=\""); Append(pCurrentProduct.ProcessName); AppendLine("\">");
			Append(1, "<META NAME=\"Author\" CONTENT=\""); Append(Environment.UserName); AppendLine("\">");

			AppendLine("</HEAD>");
			Append("<BODY>");

			return EndBuild();
		}

		/// <summary>
		/// The font name is written inside double quotes; the rest of the style block is fixed. It
		/// sets table, header and cell borders and defines classes for left, centre and right
		/// alignment: the W-suffixed classes allow wrapping and the others do not.
		/// </summary>
		public string GetPageStlye(string strBodyFontName) {
			StartBuild();
			AppendLine(1, "<STYLE>");

			AppendLine(2, "body, th, td, a");
			AppendLine(2, "{");
			AppendLine(3, "font-size: 9pt;");
			AppendLine(3, "font-family: \"" + strBodyFontName + "\";");
			AppendLine(2, "}");

			AppendLine(2, "table");
			AppendLine(2, "{");
			AppendLine(3, "width: 100%;");
			AppendLine(3, "margin: 1px;");
			AppendLine(3, "border: gray 1px solid;");
			AppendLine(3, "border-spacing: 1px;");
			AppendLine(3, "border-collapse: collapse;");
			AppendLine(3, "background-color: white;");
			AppendLine(2, "}");

			AppendLine(2, "table th");
			AppendLine(2, "{");
			AppendLine(3, "border: gray 1px solid;");
			AppendLine(3, "font-weight: bold;");
			AppendLine(3, "background-color: #DFDDDD;");
			AppendLine(3, "padding: 1px;");
			AppendLine(3, "vertical-align: top;");
			AppendLine(2, "}");

			AppendLine(2, "table td");
			AppendLine(2, "{");
			AppendLine(3, "border: gray 1px solid;");
			AppendLine(3, "padding: 1px;");
			AppendLine(3, "vertical-align: top;");
			AppendLine(2, "}");

			AppendLine(2, "table tr");
			AppendLine(2, "{");
			AppendLine(3, "height: 1.1em;");
			AppendLine(2, "}");

			AppendLine(2, ".RO { background-color: #EFEEEE; }");
			AppendLine(2, ".RE { background-color: white; }");

			AppendLine(2, ".Label");
			AppendLine(2, "{");
			AppendLine(3, "font-weight: bold;");
			AppendLine(3, "background-color: #DFDDDD;");
			AppendLine(3, "white-space: nowrap;");
			AppendLine(2, "}");

			AppendLine(2, ".DLW { text-align: left; }");
			AppendLine(2, ".DCW { text-align: center; }");
			AppendLine(2, ".DRW { text-align: right; }");

			AppendLine(2, ".DL { text-align: left; white-space: nowrap; }");
			AppendLine(2, ".DC { text-align: center; white-space: nowrap; }");
			AppendLine(2, ".DR { text-align: right; white-space: nowrap; }");

			Append(1, "</STYLE>");
			return EndBuild();
		}

		public string GetPageClose() {
			StartBuild();
			AppendLine("</BODY>");
			Append("</HTML>");
			return EndBuild();
		}

		/// <summary>
		/// Each match of LineBreak.Expression becomes &lt;BR&gt;; the text is not otherwise
		/// encoded.
		/// </summary>
		public string Format_MultiLine(string strValue) {
			return LineBreak.Expression.Replace(strValue, "<BR>");
		}


		private void StartBuild() {
			_sbBuffer.Length = 0;
		}

		private void Append(string value) {
			_sbBuffer.Append(value);
		}

		private void Append(int indent, string value) {
			if (indent > 0) {
				_sbBuffer.Append('\t', indent);
			}
			_sbBuffer.Append(value);
		}

		private void AppendLine(int indent, string value) {
			if (indent > 0) {
				_sbBuffer.Append('\t', indent);
			}
			_sbBuffer.Append(value);
			_sbBuffer.Append(_newLine);
		}

		private void AppendLine(string value) {
			_sbBuffer.Append(value);
			_sbBuffer.Append(_newLine);
		}

		/// <summary>
		/// Empties the buffer after copying it out, so no builder starts from leftover text.
		/// </summary>
		private string EndBuild() {
			string strResult = _sbBuffer.ToString();

			_sbBuffer.Length = 0;

			return strResult;
		}
	}
}
