/*
 * Holds the settings of a number-rewriting cell rule. It sets how to match (a given number, an
 * offset from the front or end, or all), how to parse, which operation to apply and how to format
 * the result. Two regions, one for parsing and one for formatting, are each kept as a serializable
 * name plus an XmlIgnore CultureInfo. Setting a name resolves the culture and writes back that
 * culture's Name. Clone copies every field, both cultures included, through the private
 * constructor, and CreateProcessor passes the rule to ProcessorOperationCell_NumbersReplace. No
 * setter here calls RefreshExecutable.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    public class RuleOperationCell_NumbersReplace : RuleOperationCell_Base
    {
        /// <summary>
        /// Selects which numbers the rule targets; the field defaults to All.
        /// </summary>
        public enum ReplaceMatch
        {
            Number,
            Offset,
            All
        }

        public enum OffsetPosition
        {
            Front,
            End
        }

        /// <summary>
        /// Action defaults to Keep_Match because its field is not initialised and Keep_Match is the
        /// first member.
        /// </summary>
        public enum ReplaceOperation
        {
            Keep_Match,
            Replace,
            Add,
            Subtract,
            Multiply,
            Divide
        }

        private ReplaceMatch _rmMatch = ReplaceMatch.All;
        /// <summary>
        /// Both numbers are nullable and start at 0, and their setters accept null as a state
        /// separate from 0.
        /// </summary>
        private decimal? _decFind = 0;
        private bool _bMatchWholeNumber;
        private bool _bMatchDecimalNumber;
        /// <summary>
        /// Each region is held twice, as name and culture. Both start at the current culture
        /// captured when the rule is built, and the name setters keep them matching.
        /// </summary>
        private string _strParseRegion = CultureInfo.CurrentCulture.Name;
        private CultureInfo _ciParseRegion = CultureInfo.CurrentCulture;
        private int _intOffset;
        private OffsetPosition _opOffsetAnchor;
        private ReplaceOperation _roAction;
        private decimal? _decReplace = 0;
        /// <summary>
        /// Digits starts at 1 and DecimalPlaces at 0; both setters clamp negatives to 0.
        /// </summary>
        private int _nDigits = 1;
        private int _nDecimalPlaces;
        private bool _bIncludeThousand;
        private string _strFormatRegion = CultureInfo.CurrentCulture.Name;
        private CultureInfo _ciFormatRegion = CultureInfo.CurrentCulture;

        public RuleOperationCell_NumbersReplace () {}

        private RuleOperationCell_NumbersReplace (RuleOperationCell_NumbersReplace ruleCopy) : base(ruleCopy)
        {
            _rmMatch = ruleCopy.Match;
            _decFind = ruleCopy.NumberFind;
            _bMatchWholeNumber = ruleCopy.MatchWholeNumber;
            _bMatchDecimalNumber = ruleCopy.MatchDecimalNumber;
            // Name and culture are copied as a pair, so no lookup runs and the clone keeps the
            // same CultureInfo instance.
            _strParseRegion = ruleCopy.ParseRegionName;
            _ciParseRegion = ruleCopy.ParseRegion;
            _intOffset = ruleCopy.Offset;
            _opOffsetAnchor = ruleCopy.OffsetAnchor;
            _roAction = ruleCopy.Action;
            _decReplace = ruleCopy.NumberReplace;
            _nDigits = ruleCopy.Digits;
            _nDecimalPlaces = ruleCopy.DecimalPlaces;
            _bIncludeThousand = ruleCopy.IncludeThousand;
            _strFormatRegion = ruleCopy.FormatRegionName;
            _ciFormatRegion = ruleCopy.FormatRegion;
        }  

        #region Properties

        [XmlIgnore]
        public override RuleTypeOperatorCell RuleType
        {
            get
            {
                return RuleTypeOperatorCell.NumbersReplace;
            }
        }

        [XmlIgnore]
        public override string TypeName
        {
            get
            {
                return "Replace Numbers";
            }
        }

        public ReplaceMatch Match
        {
            get
            {
                return _rmMatch;
            }
            set
            {
                this.SetAndNotifyChanging(ref _rmMatch, value, "Match", NotifyChanging);
            }
        }

        public decimal? NumberFind
        {
            get
            {
                return _decFind;
            }
            set
            {
                this.SetAndNotifyChanging(ref _decFind, value, "NumberFind", NotifyChanging);
            }
        }

        public bool MatchWholeNumber
        {
            get
            {
                return _bMatchWholeNumber;
            }
            set
            {
                this.SetAndNotifyChanging(ref _bMatchWholeNumber, value, "MatchWholeNumber", NotifyChanging);
            }
        }

        public bool MatchDecimalNumber
        {
            get
            {
                return _bMatchDecimalNumber;
            }
            set
            {
                this.SetAndNotifyChanging(ref _bMatchDecimalNumber, value, "MatchDecimalNumber", NotifyChanging);
            }
        }

        public string ParseRegionName
        {
            get
            {
                return _strParseRegion;
            }
            set
            {
                // Only a reported change is resolved. GetCultureInfo looks the name up, and any
                // failure, such as an unknown name or null, falls back to the current culture.
                if (this.SetAndNotifyChanging(ref _strParseRegion, value, "ParseRegionName", NotifyChanging))
                {
                    try
                    {
                        _ciParseRegion = CultureInfo.GetCultureInfo(value);
                    }
                    catch (Exception)
                    {
                        _ciParseRegion = CultureInfo.CurrentCulture;
                    }

                    // The field is then overwritten with the resolved culture's Name without a
                    // second notification, so a rejected name leaves the current culture's name
                    // stored.
                    _strParseRegion = _ciParseRegion.Name;
                }
            }
        }

        /// <summary>
        /// Not serialized, so after loading it comes from the ParseRegionName setter or stays at
        /// the current culture.
        /// </summary>
        [XmlIgnore]
        public CultureInfo ParseRegion
        {
            get
            {
                return _ciParseRegion;
            }
        }

        public int Offset
        {
            get
            {
                return _intOffset;
            }
            set
            {
                // Any int is accepted, including negatives; nothing here ties it to OffsetAnchor.
                this.SetAndNotifyChanging(ref _intOffset, value, "Offset", NotifyChanging);
            }
        }

        public OffsetPosition OffsetAnchor
        {
            get
            {
                return _opOffsetAnchor;
            }
            set
            {
                this.SetAndNotifyChanging(ref _opOffsetAnchor, value, "OffsetAnchor", NotifyChanging);
            }
        }

        public ReplaceOperation Action
        {
            get
            {
                return _roAction;
            }
            set
            {
                this.SetAndNotifyChanging(ref _roAction, value, "Action", NotifyChanging);
            }
        }

        public decimal? NumberReplace
        {
            get
            {
                return _decReplace;
            }
            set
            {
                this.SetAndNotifyChanging(ref _decReplace, value, "NumberReplace", NotifyChanging);
            }
        }

        public int Digits
        {
            get
            {
                return _nDigits;
            }
            set
            {
                // A negative count is stored as 0, e.g. -3 becomes 0.
                value = Math.Max(0, value);

                this.SetAndNotifyChanging(ref _nDigits, value, "Digits", NotifyChanging);
            }
        }

        public int DecimalPlaces
        {
            get
            {
                return _nDecimalPlaces;
            }
            set
            {
                // Clamped like Digits: a request of -2 stores 0.
                value = Math.Max(0, value);

                this.SetAndNotifyChanging(ref _nDecimalPlaces, value, "DecimalPlaces", NotifyChanging);
            }
        }

        public bool IncludeThousand
        {
            get
            {
                return _bIncludeThousand;
            }
            set
            {
                this.SetAndNotifyChanging(ref _bIncludeThousand, value, "IncludeThousand", NotifyChanging);
            }
        }

        public string FormatRegionName
        {
            get
            {
                return _strFormatRegion;
            }
            set
            {
                // Same resolution as ParseRegionName: an unknown name or null makes FormatRegion
                // the current culture and stores that culture's Name instead.
                if (this.SetAndNotifyChanging(ref _strFormatRegion, value, "FormatRegionName", NotifyChanging))
                {
                    try
                    {
                        _ciFormatRegion = CultureInfo.GetCultureInfo(value);
                    }
                    catch (Exception)
                    {
                        _ciFormatRegion = CultureInfo.CurrentCulture;
                    }

                    _strFormatRegion = _ciFormatRegion.Name;
                }
            }
        }

        /// <summary>
        /// Not serialized; it is kept in step only through FormatRegionName and the copy
        /// constructor.
        /// </summary>
        [XmlIgnore]
        public CultureInfo FormatRegion
        {
            get
            {
                return _ciFormatRegion;
            }
        }
        #endregion

        #region Methods
        
        public override object Clone()
        {
              return new RuleOperationCell_NumbersReplace(this);
        }

        public override Processor_Base CreateProcessor()
        {
            return new ProcessorOperationCell_NumbersReplace(this);
        }

        #endregion

    }
}
