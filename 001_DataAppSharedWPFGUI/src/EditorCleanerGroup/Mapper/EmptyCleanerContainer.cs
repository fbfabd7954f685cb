/*
 * Provides one shared, contentless ICleanerContainer: the constructor is private, Instance is its
 * only object, both properties return null, and this class never raises PropertyChanged.
 */
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;

namespace DataApp.Shared.WPFGUI.EditorCleanerGroup.Mapper
{
    internal class EmptyCleanerContainer : ICleanerContainer
    {
        EmptyCleanerContainer() { }

        internal static EmptyCleanerContainer Instance = new EmptyCleanerContainer();

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public IViewModel ParentViewModel => null;

        public DataCleanRules DataCleaner => null;
    }
}
