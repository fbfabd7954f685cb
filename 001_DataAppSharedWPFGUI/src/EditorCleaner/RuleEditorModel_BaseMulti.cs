/*
 * Base view model for editing several clean rules of type TRule at once. The constructor condenses
 * each shared property into one private backing field: the common value when all rules agree, null
 * when they differ. The shared properties are class name, type name, name, enabled and log
 * changes. Setting Name, Enabled or LogChanges writes the new value to every rule through a setter
 * built from the property name. Those writes are grouped in one undo batch of the DataCleanRules
 * reached through DataCleaner. DataCleaner searches for a matching parent container only when none
 * was passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using WelmeLio.Core.Common;
using WelmeLio.Core.MVVM.EntityRelationship.Helper;
using WelmeLio.ApplicationCore.WPF.ViewModel;

using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using System.Linq.Expressions;
using WelmeLio.Core.Extensions;

namespace DataApp.Shared.WPFGUI.EditorCleaner
{
    public class RuleEditorModel_BaseMulti<TRule> : BaseComponentViewModel, IEditorPanelCleanerMulti
        where TRule : CleanRule_Base
    {
        private ICleanerContainer _documentContainer;

        private TRule[] _rulesEdit;

        private string _className;
        private string _typeName;

        private string _name;
        private bool? _bEnabled;

        private bool? _logChanges;

        /// <summary>
        /// This is the number of rules given at construction. It is fixed from the array length and
        /// not updated afterwards.
        /// </summary>
        private readonly int _targetCount = 0;

        public RuleEditorModel_BaseMulti(ICleanerContainer documentContainer, TRule[] rulesEdit)
        {
            _documentContainer = documentContainer;
            _rulesEdit = rulesEdit;

            // UpdateMultiField sets the private field whose name is passed, so each nameof target
            // must remain a field of this class. The null multiValue makes mixed values show as
            // null.
            this.UpdateMultiField(this, nameof(this._className), _rulesEdit.Select(r => r.ClassName), null);
            this.UpdateMultiField(this, nameof(this._typeName), _rulesEdit.Select(r => r.TypeName), null);

            this.UpdateMultiField(this, nameof(this._name), _rulesEdit.Select(r => r.Name), null);
            // Example: Enabled values true, false, true form the set {true, false}. That set has
            // two entries, so _bEnabled becomes null. All true gives one entry, and _bEnabled
            // becomes true.
            this.UpdateMultiField(this, nameof(this._bEnabled), Rules.Select(r => (bool?)r.Enabled), null);

            this.UpdateMultiField(this, nameof(this._logChanges), Rules.Select(r => (bool?)r.LogChanges), null);

            _targetCount = rulesEdit.Length;
        }

        //// PUBLIC OVERRIDES ------------------------------------------------- ////

        protected override void DisposeObject()
        {
            if (_rulesEdit != null)
            {
                _rulesEdit = null;
            }
            base.DisposeObject();
        }

        //// PUBLIC PROPERTIES ------------------------------------------------ ////

        public TRule[] Rules
        {
            get
            {
                return _rulesEdit;
            }
        }
        CleanRule_Base[] IEditorPanelCleanerMulti.Rules
        {
            get
            {
                return _rulesEdit;
            }
        }

        public DataCleanRules DataCleaner
        {
            get
            {
                // The search runs only while no container is known. A found container is stored,
                // so later reads skip the search. A failed search leaves the field null, so the
                // next read searches again.
                if (_documentContainer == null)
                {
                    // These are the roots of all rules that are DataCleanRules, with duplicate
                    // roots merged. Rules whose root is not a DataCleanRules are dropped.
                    HashSet<DataCleanRules> setDataStreamRules = new HashSet<DataCleanRules>(
                        _rulesEdit.Select(rule => rule.GetRootElement() as DataCleanRules)
                        .Where(rule => rule != null));

                    // The container is accepted only if its DataCleaner is one of those roots. If
                    // none matches, DataCleaner returns null.
                    _documentContainer = this.FindParent<ICleanerContainer>(
                        cont => setDataStreamRules.Contains(cont.DataCleaner));
                }
                return _documentContainer?.DataCleaner;
            }
        }

        public string ClassName
        {
            get
            {
                return _className;
            }
        }

        public string TypeName
        {
            get
            {
                return _typeName;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Rules are written only when SetAndNotify returns true. Assigning a value it does
                // not report as a change touches no rule and opens no undo batch.
                if (this.SetAndNotify(ref _name, value, nameof(this.Name)))
                {
                    // The rules' property is set by the name "Name". This relies on TRule having a
                    // settable property of that same name.
                    this.UpdateMultiFieldSource(_rulesEdit, nameof(this.Name), value);
                }
            }
        }

        public bool? Enabled
        {
            get
            {
                return _bEnabled;
            }
            set
            {
                if (this.SetAndNotify(ref _bEnabled, value, nameof(this.Enabled)))
                {
                    // GetValueOrDefault turns null into false. Setting Enabled to null therefore
                    // writes false to every rule, while the field itself stays null.
                    this.UpdateMultiFieldSource(Rules, nameof(this.Enabled), value.GetValueOrDefault());
                }
            }
        }

        public bool? LogChanges
        {
            get
            {
                return _logChanges;
            }
            set
            {
                if (this.SetAndNotify(ref _logChanges, value, nameof(this.LogChanges)))
                {
                    this.UpdateMultiFieldSource(Rules, nameof(this.LogChanges), value.GetValueOrDefault());
                }
            }
        }

        public int TargetCount
        {
            get
            {
                return _targetCount;
            }
        }

        //// PROTECTED METHODS ------------------------------------------------ ////

        protected void UpdateMultiField<T, TProperty>(T container, string propertyName, IEnumerable<TProperty> values, TProperty multiValue)
        {
            // The HashSet merges duplicate values and keeps null as a single entry. An empty rules
            // array gives an empty set, so the method returns and the field keeps its default.
            HashSet<TProperty> setValues = new HashSet<TProperty>(values);

            if (setValues.Count == 0)
            {
                return;
            }

            // The setter targets a field of type T found by propertyName, not a property.
            Action<T, TProperty> actionSetPropertyValue = LamdaExtensions.GetFieldSetter<T, TProperty>(propertyName);

            if (setValues.Count == 1)
            {
                actionSetPropertyValue(container, setValues.First());
            }
            else if (setValues.Count > 1)
            {
                actionSetPropertyValue(container, multiValue);
            }
        }

        protected void UpdateMultiField<TProperty>(string propertyName, IEnumerable<TProperty> values, TProperty multiValue)
            => UpdateMultiField<object, TProperty>(this, propertyName, values, multiValue);

        /// <summary>
        /// This overload expects the expression body to be a member access, such as r =&gt; r.Name.
        /// Any other body shape fails the cast. Only the member name is used.
        /// </summary>
        protected void UpdateMultiFieldSource<T, TProperty>(IEnumerable<T> containers, Expression<Func<T, TProperty>> property, TProperty value)
            => UpdateMultiFieldSource(containers, ((MemberExpression)property.Body).Member.Name, value);

        protected void UpdateMultiFieldSource<T, TProperty>(IEnumerable<T> containers, string propertyName, TProperty value)
        {
            Action<T, TProperty> actionSetPropertyValue = LamdaExtensions.GetPropertySetter<T, TProperty>(propertyName);
            // The cleaner is read once before the loop, so the same instance both enters and exits
            // the batch.
            DataCleanRules dataCleaner = this.DataCleaner;
            try
            {
                // Grouping the writes lets a single undo revert the change on all rules.
                // Without a DataCleaner the writes are made without an undo batch.
                dataCleaner?.EnterUndoBatch();

                foreach (T container in containers)
                {
                    actionSetPropertyValue(container, value);
                }
            }
            finally
            {
                // The finally block closes the batch even when a setter throws, so batches opened
                // here are always closed.
                dataCleaner?.ExitUndoBatch();
            }
        }
    }
}
