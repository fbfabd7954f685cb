/*
 * Writes rows as an XML document: a root element named by TableName holding one record element per
 * row, named by RecordName. Open reads those names and the FieldsAsAttributes choice, creates or
 * reuses the writer, builds an XMLElements helper with the configured line separator, and writes
 * the document opening. In attribute mode each cell becomes an attribute on the record's tag;
 * otherwise each cell is a child element on its own line. Close writes the root close before the
 * optional extra line and releases the writer.
 */
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.Shared.Constants;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using DataApp.Shared.Engine.ExchangeEdit.Adapter;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.ExchangeEdit.Shared;
using DataApp.Shared.Engine.Exchange.Helper;
using DataApp.Shared.Engine.Helper;

// System.Text.Encoding <> WelmeLio.Core.Text.TextFile.TextFileEncoding.EncodingSupported

#nullable enable

#pragma warning disable IDE0130
#pragma warning disable CA1062

#nullable enable

namespace DataApp.Shared.Engine.ExchangeEdit.Target;

public class TargetXML : TargetBase
{
    private readonly AdaptorXML _adaptor;
    private IWriterText? _textStorage;
    private int _rowCount;

    private string _strRootElementName;
    private string _strRecordElementName;
    private bool _fieldsAsAttributes;
    /// <summary>
    /// Produces the markup strings. It is set by OutputInitialise, so it exists only after Open.
    /// </summary>
    private XMLElements? _xmlElements;


    // Methods

    public TargetXML(AdaptorXML targetDescriptor, NameValueBagObject valueBag) : base(valueBag)
    {
        _adaptor = targetDescriptor;
    }

    public IWriterText? Storage => _textStorage;

    public override void Open(IColumnCollection sourceSchema)
    {
        _rowCount = 0;

        _strRootElementName = _adaptor.Configuration.TableName;
        _strRecordElementName = _adaptor.Configuration.RecordName;
        _fieldsAsAttributes = _adaptor.Configuration.FieldsAsAttributes;

        Sink_Open();
        // Sink_Open must come first, because OutputOpen passes the writer's TextEncoding into the
        // document opening.
        OutputInitialise();
        OutputOpen();
    }

    public override void WriteRow(IColumnCollection sourceSchema, Row dataRow)
    {
        int intColumn = 0;

        RowOpen();

        for (; intColumn < sourceSchema.Count; intColumn++)
        {
            Column colSource = sourceSchema[intColumn];
            CellOutput(intColumn, colSource, dataRow[colSource]);
        }

        RowClose();

        _rowCount++;
    }

    public override void Close(bool bSuccessful)
    {
        if (_textStorage == null)
            return;

        // The root element is closed before the optional extra line, so that line ends the file.
        OutputClose();

        if (bSuccessful && _adaptor.Configuration.AppendExtraLine)
            _textStorage.Output.WriteLine();

        Sink_Close(bSuccessful);
    }

    private void OutputInitialise()
    {
        _xmlElements = new XMLElements(_adaptor.Configuration.LineSeperator);
    }

    private void OutputOpen()
    {
        _textStorage!.Output.Write(_xmlElements!.GetDocumentOpen(_strRootElementName, _textStorage.TextEncoding));
    }

    private void OutputClose()
    {
        _textStorage!.Output.Write(_xmlElements!.GetElementClose(_strRootElementName));
    }

    private void RowOpen()
    {
        // Records are indented by one tab inside the root.
        _textStorage!.Output.Write("\t");

        // In attribute mode the record tag is only opened here and left unfinished, so CellOutput
        // can append attributes; RowClose finishes it.
        if (_fieldsAsAttributes)
            _textStorage.Output.Write(_xmlElements!.GetTagOpen(_strRecordElementName));
        else
            _textStorage.Output.WriteLine(_xmlElements!.GetElementOpen(_strRecordElementName));
    }

    private void CellOutput(int intColumn, Column colSource, string? objValue)
    {
        string? strValue = objValue;

        // Each attribute is preceded by a space, while child elements are indented two tabs, one
        // level deeper than their record.
        if (_fieldsAsAttributes)
        {
            _textStorage!.Output.Write(" ");
            _textStorage?.Output.Write(_xmlElements!.GetAttribute(colSource.Name, strValue));
        }
        else
        {
            _textStorage!.Output.Write("\t\t");
            _textStorage?.Output.WriteLine(_xmlElements!.GetField(colSource.Name, strValue));
        }
    }

    private void RowClose()
    {
        // Attribute mode ends the single record tag. Element mode writes the closing record
        // element at one tab.
        if (_fieldsAsAttributes)
        {
            _textStorage!.Output.WriteLine(_xmlElements!.GetTagClose());
        }
        else
        {
            _textStorage!.Output.Write("\t");
            _textStorage?.Output.WriteLine(_xmlElements!.GetElementClose(_strRecordElementName));
        }
    }

    private void Sink_Open()
    {
        System.Text.Encoding encCreate;

        if (_textStorage == null)
        {
            // Only runs when no writer exists; an existing writer is reused and only reopened.
            encCreate = _adaptor.Configuration.CreateEncoding(true);

            _textStorage = _adaptor.Container.CreateWriter(encCreate, _adaptor.Configuration.LineSeperator, _adaptor.Configuration.Compressed, ValueBag);
        }

        _textStorage.OutputOpen();
    }

    private void Sink_Close(bool bSuccessful)
    {
        if (_textStorage == null)
            return;
        _textStorage.OutputClose(bSuccessful);
        // Cleared so a second Close returns early.
        _textStorage = null;
    }
}
