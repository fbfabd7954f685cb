/*
 * Extension method that reports whether a target descriptor wants split files, answering false for
 * any descriptor that is not file-based.
 */
using DataApp.Shared.Engine.Exchange.Target.Interface;

namespace DataApp.Shared.Engine.Exchange.Helper
{
	public static class TargetDescriptorHelper
	{


		public static bool ShouldSplitFile(this ITargetInstanceDescriptor targetDescriptor)
		{
			// A null descriptor fails this type test, so it also yields false instead of throwing.
			if (!(targetDescriptor is ITargetInstanceDescriptorFile origtdf)) return false;
			else return origtdf.SplitFile;
		}


	}
}
