/*
 * Creates token processors whose resolver maps root names to presenter objects, and fills those
 * presenters in place. CreateProcessor always registers System, adds Column when the Column or
 * Cell area is requested, and adds Row only for Cell. The public helpers look up a registered
 * presenter by root name and change its properties, so later token parsing reads the new values.
 * CreateDemo performs the same setup and then fills in placeholder column and row values.
 */
using DataApp.Shared.Engine.Scripting.Token.Constant;
using DataApp.Shared.Engine.Scripting.Token.Model;
using WelmeLio.Core.Text.Scripting;
using WelmeLio.Core.Text.Scripting.Interfaces;
using WelmeLio.Core.Text.Scripting.Parser;
using WelmeLio.Core.Text.Scripting.Resolver;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using System;

namespace DataApp.Shared.Engine.Scripting.Token
{
    public static class TokenMacro
    {
        public static TokenProcessor CreateExecution(TokenAreaClean tokenAreas)
        {
            TokenProcessor tokenProcessor = CreateProcessor(tokenAreas);

            return tokenProcessor;
        }

        public static TokenProcessor CreateDemo(TokenAreaClean tokenAreas)
        {
            TokenProcessor tokenProcessor = CreateProcessor(tokenAreas);

            if (tokenAreas.HasFlag(TokenAreaClean.Column))
            {
                // Only a Column request gets sample column values; a Cell-only request registers
                // the column presenter but leaves it unset.
                UpdateTokenSource<ColumnPresenter>(tokenProcessor, TokenNameClean.ROOT_Column, delegate (ColumnPresenter columnModel)
                {
                    columnModel.Index = 1;
                    columnModel.Name = "Test Col 1";
                });
            }

            if (tokenAreas.HasFlag(TokenAreaClean.Cell))
            {
                UpdateTokenSource<RowPresenter>(tokenProcessor, TokenNameClean.ROOT_Row, delegate (RowPresenter rowModel)
                {
                    rowModel.Index = 1000;
                });
            }

            return tokenProcessor;
        }

        public static void UpdateColumnFromColumn(this TokenProcessor tokenProcessor, IDataColumn columnSource)
        {
            UpdateTokenSource<ColumnPresenter>(tokenProcessor, TokenNameClean.ROOT_Column, delegate (ColumnPresenter columnModel)
            {
                // Index is Ordinal plus one, so a column with Ordinal 4 reads as Index 5.
                columnModel.Index = columnSource.Ordinal + 1;
                columnModel.Name = columnSource.Name;
            });
        }

        public static T UpdateTokenSource<T>(this TokenProcessor tokenProcessor, string strName, Action<T> actUpdate)
        {
            T source = tokenProcessor.GetTokenSource<T>(strName);

            // If the root is not registered, or the resolver is not a TokenResolverBatch, the
            // source is default and the update is skipped.
            if (!Equals(source, default(T)))
            {
                actUpdate(source);
            }

            return source;
        }

        public static T GetTokenSource<T>(this TokenProcessor tokenProcessor, string strName)
        {
            T source = default(T);

            // Lookup works only through TokenResolverBatch; any other resolver type returns
            // default(T).
            if (tokenProcessor.Resolver is TokenResolverBatch resolverMemory)
            {
                source = resolverMemory.Source<T>(strName);
            }

            return source;
        }

        public static bool FilterField(string fieldName)
        {
            return true;
        }

        private static TokenProcessor CreateProcessor(TokenAreaClean tokenAreas)
        {
            TokenResolverBatch tokenResolver = new TokenResolverBatch();
            TokenProcessor tokenProcessor = new TokenProcessor(new TokenParserDirect(), tokenResolver);

            tokenResolver.Add(TokenNameClean.ROOT_System, new SystemPresenter());

            if (tokenAreas.HasFlag(TokenAreaClean.Column) || tokenAreas.HasFlag(TokenAreaClean.Cell))
            {
                tokenResolver.Add(TokenNameClean.ROOT_Column, new ColumnPresenter());
            }

            if (tokenAreas.HasFlag(TokenAreaClean.Cell))
            {
                tokenResolver.Add(TokenNameClean.ROOT_Row, new RowPresenter());
            }

            return tokenProcessor;
        }
    }
}
