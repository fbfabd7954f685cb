/*
 * Describes one output column of a split rule by its name template, which defaults to a template
 * built from "Split". Its parent is set by the copy constructor or by SetOwner from its
 * collection. RefreshExecutable forwards to that parent, and name changes are reported to the
 * parent's root element when there is one. An instance made with the public constructor has no
 * parent until it is added.
 */
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using DataApp.Shared.Engine.Scripting.Token.Constant;

using WelmeLio.Core.Common;

using System.Xml.Serialization;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Shared
{
	public class SplitColumn : NotificationObject, ICleanRuleElement
	{
		private ICleanRuleElement _ruleElement;

		private string _nameTemplate;

		#region << Constructors >>
		public SplitColumn()
		{
			_nameTemplate = TokenNameClean.MakeColumnTemplate("Split");
		}
		internal SplitColumn(ICleanRuleElement ruleElement, SplitColumn ruleCopy)
		{
			_ruleElement = ruleElement;
			_nameTemplate = ruleCopy.NameTemplate;
		}
		#endregion

		#region Properties
		public string NameTemplate
		{
			get => _nameTemplate;
			// A name change goes through NotifyChange to the root and does not refresh
			// executability.
			set => this.SetAndNotifyChanging(ref _nameTemplate, value, nameof(NameTemplate), NotifyChange);
		}
		#endregion

		#region ICleanRuleElement Members
		[XmlIgnore]
		ICleanRuleElement ICleanRuleElement.Parent => _ruleElement;

		void ICleanRuleElement.RefreshExecutable()
		{
			_ruleElement.RefreshExecutable();
		}
		#endregion

		#region Internal Methods
		internal void SetOwner(ICleanRuleElement ruleElement)
		{
			// The collection passes null here when the item is removed.
			_ruleElement = ruleElement;
		}
		#endregion

		#region Private Methods
		private void NotifyChange(string propertyName, object oldValue)
		{
			_ruleElement.GetRootElement()?.OnValueChanging(this, propertyName, oldValue);
		}
		#endregion
	}
}
