// Stand-in for the vendor framework WelmeLio.Core.WPFGUI (not available): messages a view model
// sends through the mediator for the host to answer (file dialogs, confirmation). The host's
// handler fills in the answer (Proceed, FileName, Cancelled).
namespace WelmeLio.Core.WPFGUI.Messages
{
    public abstract class MsgFileDialog
    {
        public string Title { get; set; }

        public string Filter { get; set; }

        public string FileName { get; set; }

        public string InitialDirectory { get; set; }

        /// <summary>True when the user chose a file.</summary>
        public bool Proceed { get; set; }
    }

    public class MsgShowOpenFile : MsgFileDialog
    {
    }

    public class MsgShowSaveFile : MsgFileDialog
    {
    }
}

namespace WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages
{
    /// <summary>Asks the user to confirm one action: yes (Proceed), no, or cancel (Cancelled, when offered).</summary>
    public class MsgActionConfirmSingle
    {
        public string Name { get; set; }

        public string Message { get; set; }

        public bool ShowCancel { get; set; }

        public bool Proceed { get; set; }

        public bool Cancelled { get; set; }
    }
}
