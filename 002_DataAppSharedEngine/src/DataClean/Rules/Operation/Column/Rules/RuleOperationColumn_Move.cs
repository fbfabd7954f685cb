/*
 * Defines a column rule that moves the selected column by a position counted from the beginning,
 * relative to its current place, or from the end. CheckPosition clamps the position to zero or
 * more for the two absolute modes, while Relative keeps negative values. Changing MoveType
 * reapplies that clamp to the stored position. A Relative move of 0 is not executable.
 */
using System;
using System.Xml.Serialization;

using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Column.Operators;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Shared;

using WelmeLio.Core.Common;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Rules
{
	public class RuleOperationColumn_Move : RuleOperationColumn_Base
	{
		private int _movePosition;
		/// <summary>
		/// A new rule is Relative with position 0, so it fails CanExecute until a non-zero position
		/// is set.
		/// </summary>
		private MoveColumnType _moveType = MoveColumnType.Relative;

		public enum MoveColumnType
		{
			FromBeginning,
			Relative,
			FromEnd,
		}

		#region << Constructors >>
		public RuleOperationColumn_Move()
		{
		}
		private RuleOperationColumn_Move(RuleOperationColumn_Move ruleCopy) : base(ruleCopy)
		{
			_moveType = ruleCopy.MoveType;
			_movePosition = ruleCopy.Position;
		}
		#endregion

		#region Properties
		[XmlIgnore]
		public override RuleTypeOperatorColumn RuleType => RuleTypeOperatorColumn.Move;
		[XmlIgnore]
		public override string TypeName => "Move Column";

		public MoveColumnType MoveType
		{
			get => _moveType;
			set
			{
				if (this.SetAndNotifyChanging(ref _moveType, value, nameof(MoveType), NotifyChanging))
				{
					// The old position is re-checked under the new mode. For example, switching
					// from Relative to FromEnd with position -3 stores 0.
					Position = CheckPosition(_movePosition);
					RefreshExecutable();
				}
			}
		}
		public int Position
		{
			get => _movePosition;
			set
			{
				// The value is clamped before it is stored. For example, -2 becomes 0 under
				// FromBeginning but stays -2 under Relative.
				value = CheckPosition(value);

				if (this.SetAndNotifyChanging(ref _movePosition, value, nameof(Position), NotifyChanging))
					RefreshExecutable();
			}
		}
		#endregion

		#region Public Methods
		public override bool CanExecute()
		{
			// The absolute modes accept position 0; only Relative with 0 is rejected.
			return (_moveType != MoveColumnType.Relative || _movePosition != 0) && base.CanExecute();
		}
		public override object Clone()
		{
			return new RuleOperationColumn_Move(this);
		}
		public override Processor_Base CreateProcessor()
		{
			return new ProcessorOperationColumn_Move(this);
		}
		#endregion

		#region << Private Methods >>
		private int CheckPosition(int newPosition)
		{
			switch (_moveType)
			{
				case MoveColumnType.Relative:
					return newPosition;

				case MoveColumnType.FromBeginning:
				case MoveColumnType.FromEnd:
					return Math.Max(0, newPosition);
			}

			// A value outside the enum is clamped like the absolute modes.
			return Math.Max(0, newPosition);
		}
		#endregion
	}
}
