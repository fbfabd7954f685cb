/*
 * Formats names, values and column types for generated SQL through the formatters of a
 * SqlDataObjectFactory owned by each dialect instance. Column types go through a field description
 * built from the column and cached per column.
 */
namespace DataApp.Shared.Engine.Scripting.Dialect
{
  /********************************************************************************************/
  public class DialectSQLServer
    : DialectBase
  {
    public override string FormatName(string name)
    {
      return this._objectFactory.FormatterField.ToName(name);
    }

    public override string FormatData(
      WelmeLio.Core.TextTable.Storage.Shared.Interface.IDataColumn dataColumn,
      string value)
    {
      // The column is not consulted; the value is formatted as a string object.
      return this._objectFactory.FormatterValue.ToValue((object) value);
    }

    public override string FormatDataType(
      WelmeLio.Core.TextTable.Storage.Shared.Interface.IDataColumn dataColumn)
    {
      WelmeLio.Core.Data.Schema.Interfaces.IField field = this.GetField(dataColumn);
      return this._objectFactory.FormatterField.FieldDefinition(field);
    }

    private WelmeLio.Core.Data.Schema.Interfaces.IField GetField(
      WelmeLio.Core.TextTable.Storage.Shared.Interface.IDataColumn dataColumn)
    {
      WelmeLio.Core.Data.Schema.Interfaces.IField field;
      // The first request for a column builds its field with DatabaseTableHelper.ToField and
      // stores it; later requests with the same key reuse the stored field.
      if (!this._lookupFieldMap.TryGetValue(dataColumn, out field))
      {
        field = DataApp.Shared.Engine.Exchange.Helper.DatabaseTableHelper.ToField(dataColumn);
        this._lookupFieldMap[dataColumn] = field;
      }
      return field;
    }

    private readonly WelmeLio.Core.Data.FactorySql.SqlDataObjectFactory _objectFactory =
      new WelmeLio.Core.Data.FactorySql.SqlDataObjectFactory();

    /// <summary>
    /// Keyed by the column objects passed in; entries last as long as the dialect.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<WelmeLio.Core.TextTable.Storage.Shared.Interface.IDataColumn, WelmeLio.Core.Data.Schema.Interfaces.IField> _lookupFieldMap =
      new System.Collections.Generic.Dictionary<WelmeLio.Core.TextTable.Storage.Shared.Interface.IDataColumn, WelmeLio.Core.Data.Schema.Interfaces.IField>();
  }

  /********************************************************************************************/
}
