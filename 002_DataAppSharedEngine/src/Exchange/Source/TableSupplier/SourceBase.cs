/*
 * Base for table sources used in a fixed order: OpenSchema reads the column layout, FetchRow is
 * called until it returns false, and Close or Dispose releases the readers. Subclasses write
 * reader options into the shared ValueBag, and Dispose routes to their Close.
 */
using System;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;

namespace DataApp.Shared.Engine.Exchange.Source.TableSupplier
{
    public abstract class SourceBase : ISource, IDisposable
    {
        private bool _disposedValue;
        
        private readonly ILogTarget _logTarget;
        private NameValueBagObject _valueBag;
        
        public abstract Stage.StageColumnCollection OpenSchema();

        public abstract bool FetchRow(SourceData rowData);

        public abstract void Close();

        protected SourceBase(ILogTarget logTarget)
        {
            _logTarget = logTarget;
        }
        
        #region Dispose
        protected virtual void Dispose(bool disposing)
        {
            // Guards the cleanup so it runs once; later Dispose calls do nothing.
            if (!_disposedValue)
            {
                // Close runs only on an explicit Dispose; the finalizer passes false and skips it,
                // so other managed objects are not touched from a finalizer.
                if (disposing)
                {
                    Close();
                }

                _disposedValue = true;
            }
        }

        ~SourceBase()
        {
            // Ändern Sie diesen Code nicht. Fügen Sie Bereinigungscode in der Methode "Dispose(bool disposing)" ein.
            Dispose(false);
        }

        public void Dispose()
        {
            // Ändern Sie diesen Code nicht. Fügen Sie Bereinigungscode in der Methode "Dispose(bool disposing)" ein.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Created on first access, so the subclass and its callers share one bag per source.
        /// </summary>
        public NameValueBagObject ValueBag => _valueBag ??= new NameValueBagObject();

        protected ILogTarget LogTarget => _logTarget;
    }
}
