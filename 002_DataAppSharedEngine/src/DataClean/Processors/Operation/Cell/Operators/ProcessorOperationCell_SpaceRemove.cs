/*
 * Cleans whitespace and invisible characters out of one cell value. Leading removable characters
 * can be trimmed, runs inside the text can be dropped, collapsed to a replacement string or left
 * alone, and trailing ones can be trimmed. ShouldRemove decides what counts as removable: it
 * checks an explicit remove set, then an ignore set, then the character's Unicode category.
 * Initialise fills both sets from the rule's flags and must run before ProcessValue. CleanText
 * builds every result in one shared StringBuilder, so calls on one instance must not overlap.
 */
namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;

    using WelmeLio.Core.TextTable.Storage.Shared.Interface;
    using WelmeLio.Core.WEB.Markup.HTML.Common;
    using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
    using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
    using DataApp.Shared.Engine.DataCleanContext.Interface;

    public class ProcessorOperationCell_SpaceRemove :
        ProcessorOperationCell_Base
    {
        /// <summary>
        /// Starts true and the constructor never sets it, so plain spaces and other SpaceSeparator
        /// characters are treated as removable.
        /// </summary>
        private readonly bool _bRemoveSpace = true;   // If false, just leaves them there
        private readonly bool _bRemoveTabs;     // Horizontal tab or Vertical tab
        private readonly bool _bRemoveCRNL;     // Unicode category line separator or paragraph seperator
        private readonly bool _bRemoveOther;    // Unicode category control or format or other not assigned
        private readonly bool _bTrimFront;
        private readonly bool _bTrimEnd;
        private readonly RuleOperationCell_SpaceRemove.TrimCentre _teAction;
        private readonly string _strCollapseTo;
        /// <summary>
        /// Characters that are always removed: the decoded TrimCharacters from the rule, plus NUL
        /// and whichever of space, tab, vertical tab, CR and LF have their flag on once Initialise
        /// has run. It is checked before _setIgnore, so a character in both sets is removed.
        /// </summary>
        private readonly HashSet<char> _setRemove;
        /// <summary>
        /// Holds the tab and CR/LF characters whose flags are off. They are kept even though their
        /// Control category would otherwise let _bRemoveOther remove them.
        /// </summary>
        private readonly HashSet<char> _setIgnore;

        /// <summary>
        /// Reused for every value; CleanText clears it at the start of each call.
        /// </summary>
        private readonly StringBuilder _sbBuffer;
        // ****
        public ProcessorOperationCell_SpaceRemove(RuleOperationCell_SpaceRemove rbBuild) :
            base(rbBuild)
        {
            _bRemoveTabs = rbBuild.RemoveTabs;
            _bRemoveCRNL = rbBuild.RemoveCRNL;
            _bRemoveOther = rbBuild.RemoveOther;
            _bTrimFront = rbBuild.TrimFront;
            _bTrimEnd = rbBuild.TrimEnd;
            _teAction = rbBuild.CentreAction;
            // Both rule strings are HTML-decoded, so an entity in the rule becomes the character
            // it names before use. Each decoded character of TrimCharacters becomes one set entry.
            _strCollapseTo = HTMLText.HtmlDecode(rbBuild.CentreCollapseTo);
            _setRemove = new HashSet<char>(HTMLText.HtmlDecode(rbBuild.TrimCharacters));
            _setIgnore = new HashSet<char>();
            _sbBuffer = new StringBuilder();
            return;
        }

        public override void Initialise(IProcessorContext processorContext)
        {
            // First, we add the NUL character
            _setRemove.Add('\0');

            // Initialise our action list
            if (_bRemoveSpace)
            {
                _setRemove.Add(' ');
            }
            else
            {
                _setIgnore.Add(' ');
            }
            // Tab and vertical tab share one flag, as do CR and LF.
            if (_bRemoveTabs)
            {
                _setRemove.Add('\t');
                _setRemove.Add('\v');
            }
            else
            {
                _setIgnore.Add('\t');
                _setIgnore.Add('\v');
            }
            if (_bRemoveCRNL)
            {
                _setRemove.Add('\r');
                _setRemove.Add('\n');
            }
            else
            {
                _setIgnore.Add('\r');
                _setIgnore.Add('\n');
            }
            // Finally, initialise the base class
            base.Initialise(processorContext);
            return;
        }

        public override string ProcessValue(IProcessorContext processorContext, IColumnEx columnSource, ITextRow rowSource, string strSource)
        {
            string strResult = null;

            // Null and empty values come back unchanged.
            if (string.IsNullOrEmpty(strSource))
            {
                return  strSource;
            }
         
            // *** OK, now we need to process the string and remove what we need to.
            strResult = CleanText(strSource);
            return strResult;
        }

        public override void Finalize(IProcessorContext processorContext)
        {
            // *** And, shut down other things....
            base.Finalize(processorContext);
            return;
        }

        // **** Private functions over object ...
        private string CleanText(string sourceValue)
        {
            bool bCollapseRun = false;
            int intIndex = 0;

            _sbBuffer.Length = 0;
            // First, deal with any leading characters to trim
            if (_bTrimFront)
            {
                // With TrimFront on, intIndex moves past every leading removable character, so the
                // main loop starts at the first kept one. If every character is removable the loop
                // never runs and the result is an empty string.
                for (; intIndex < sourceValue.Length; intIndex++)
                {
                    char c = sourceValue[intIndex];
                    if (ShouldRemove(c) == false)
                    {
                        break;
                    }
                }
            }
          
            while ( intIndex < sourceValue.Length )
            {
                char c = sourceValue[intIndex];
                if (ShouldRemove(c) == true)
                {
                    // In Remove mode the character is dropped and in Leave mode it is copied. In
                    // Collapse mode it is also copied, and bCollapseRun marks an open run, because
                    // the run is only replaced once a kept character follows it.
                    switch (_teAction)
                    {
                        case RuleOperationCell_SpaceRemove.TrimCentre.Remove:
                            {
                                // Don't do anything with this ...
                                break;
                            }
                        case RuleOperationCell_SpaceRemove.TrimCentre.Collapse:
                            {
                                _sbBuffer.Append(c);
                                bCollapseRun = true;
                                break;
                            }
                        case RuleOperationCell_SpaceRemove.TrimCentre.Leave:
                            {
                                _sbBuffer.Append(c);
                                break;
                            }
                    }
                }
                else
                {
                    // Closing a run: TrimBuffer strips the run characters just appended, then
                    // _strCollapseTo goes in. With collapse text " ", "a \t\n b" becomes "a b".
                    // With TrimFront off, a leading run also collapses, because TrimBuffer empties
                    // the buffer first. A run at the very end is never closed here, so it stays as
                    // written unless TrimEnd removes it.
                    if (bCollapseRun == true)
                    {
                        // Trim off the existing,. if any ...
                        TrimBuffer(_sbBuffer);
                        // And then append the new version
                        _sbBuffer.Append(_strCollapseTo);
                        bCollapseRun = false;
                    }
                    _sbBuffer.Append(c);
                }
                intIndex++;
            }

            // Trim any characters at the end, if we need to ...
            if (_bTrimEnd == true)
            {
                // Removes trailing removable characters, including an unclosed collapse run or
                // characters kept in Leave mode.
                TrimBuffer(_sbBuffer);
            }
            return _sbBuffer.ToString();
        }

        /// <summary>
        /// Walks back from the last character while ShouldRemove holds, then cuts the buffer at
        /// that point. If every character is removable, intPos ends at -1 and the length becomes 0.
        /// </summary>
        private void TrimBuffer(StringBuilder sbText)
        {
            int intPos = sbText.Length - 1;

            for (; intPos >= 0; intPos--)
            {
                char c = sbText[intPos];
                if (ShouldRemove(c) == false)
                {
                    break;
                }
            }

            // And reset the end ...
            sbText.Length = intPos + 1;
            return;
        }

        private bool ShouldRemove(char c)
        {
            // The explicit sets win over the category test, so tab, CR and LF follow their own
            // flags rather than _bRemoveOther, even though Unicode classes them as Control.
            if (_setRemove.Contains(c) == true)
            {
                return true;
            }
            if (_setIgnore.Contains(c) == true)
            {
                return false;
            }
           
            // Final just test based on categories ...
            UnicodeCategory uc = CharUnicodeInfo.GetUnicodeCategory(c);
            switch(uc)
            {
                case UnicodeCategory.SpaceSeparator:
                    {
                        return _bRemoveSpace;
                    }
                case UnicodeCategory.LineSeparator:
                case UnicodeCategory.ParagraphSeparator:
                    {
                        return _bRemoveCRNL;
                    }
                case UnicodeCategory.Control:
                case UnicodeCategory.Format:
                case UnicodeCategory.OtherNotAssigned:
                    {
                        return _bRemoveOther;
                    }
            }
            // Not in the list, so we don't remove it ...
            return false;
        }
    }
}
