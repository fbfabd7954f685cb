/*
 * Read-only view of one open cleaner entry: reference ID, file name, embedded flag, and disposal.
 */
using System;

namespace DataApp.Shared.WPFGUI.Model.Interface
{
	public interface IOpenCleaner : IDisposable
	{
		Guid? ReferenceID { get; }
		string FileName { get; }
		bool IsEmbedded { get; }
	}
}
