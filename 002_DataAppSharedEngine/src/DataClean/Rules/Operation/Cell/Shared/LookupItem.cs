/*
 * Holds one key/value string pair; both start empty and change through SetAndNotify.
 */
using WelmeLio.Core.Common;

using DataApp.Shared.Engine.DataClean.Rules.Interface;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared
{
    public class LookupItem : NotificationObject
	{
	//properties
		private string _key = string.Empty;
		private string _value = string.Empty;
		
	//constructor
		public LookupItem() { }
		public LookupItem(string key, string value) {
			_key = key;
			_value = value;
		}
		/// <summary>
		/// Used by LookupItemCollection's copy constructor, so a copied collection gets new items
		/// rather than shared ones.
		/// </summary>
		internal LookupItem(LookupItem ruleCopy) {
			_key = ruleCopy.Key;
			_value = ruleCopy.Value;
		}
		
	//properties
		public string Key {
			get {
				return _key;
			} set {
				SetAndNotify(ref _key, value);
			}
		}
		public string Value {
			get {
				return _value;
			} set {
				SetAndNotify(ref _value, value);
			}
		}
		
	}
}
