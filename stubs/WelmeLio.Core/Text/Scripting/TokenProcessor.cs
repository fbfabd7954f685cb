// Stand-in for the vendor framework WelmeLio.Core (not available): "{Root.Property}" tokens in a
// template, resolved against named source objects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using WelmeLio.Core.Text.Scripting.Interfaces;
using WelmeLio.Core.Text.Scripting.Parser;

namespace WelmeLio.Core.Text.Scripting.Interfaces
{
    /// <summary>Gives the value of a token name such as "Column.Name".</summary>
    public interface ITokenResolver
    {
        bool TryResolve(string tokenName, out string value);

        /// <summary>Names of every token it can resolve that pass <paramref name="filter"/> (all when null).</summary>
        List<string> ListTokenNames(Predicate<string> filter);
    }
}

namespace WelmeLio.Core.Text.Scripting.Parser
{
    /// <summary>One piece of a template: plain text, or a token name.</summary>
    public struct TokenPart
    {
        public TokenPart(string text, bool isToken)
        {
            Text = text;
            IsToken = isToken;
        }

        public string Text { get; }

        public bool IsToken { get; }
    }

    /// <summary>Splits a template into text and "{Name}" tokens; "{{" and "}}" stand for braces.</summary>
    public class TokenParserDirect
    {
        public IEnumerable<TokenPart> Parse(string template)
        {
            var text = new StringBuilder();
            int index = 0;
            while (index < template.Length)
            {
                char current = template[index];
                if ((current == '{' || current == '}') && index + 1 < template.Length && template[index + 1] == current)
                {
                    text.Append(current);
                    index += 2;
                    continue;
                }
                if (current == '{')
                {
                    int close = template.IndexOf('}', index + 1);
                    if (close > index)
                    {
                        if (text.Length > 0)
                        {
                            yield return new TokenPart(text.ToString(), false);
                            text.Clear();
                        }
                        yield return new TokenPart(template.Substring(index + 1, close - index - 1).Trim(), true);
                        index = close + 1;
                        continue;
                    }
                }
                text.Append(current);
                index++;
            }
            if (text.Length > 0)
                yield return new TokenPart(text.ToString(), false);
        }
    }
}

namespace WelmeLio.Core.Text.Scripting.Resolver
{
    /// <summary>Resolves "Root.Property" against objects registered under their root names.</summary>
    public class TokenResolverBatch : ITokenResolver
    {
        private readonly Dictionary<string, object> _sources = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> _order = new List<string>();

        public void Add(string rootName, object source)
        {
            if (!_sources.ContainsKey(rootName))
                _order.Add(rootName);
            _sources[rootName] = source;
        }

        /// <summary>The source registered under <paramref name="rootName"/> if it is a <typeparamref name="T"/>, else default.</summary>
        public T Source<T>(string rootName)
            => _sources.TryGetValue(rootName, out var source) && source is T typed ? typed : default(T);

        public bool TryResolve(string tokenName, out string value)
        {
            value = null;
            int dot = tokenName.IndexOf('.');
            if (dot <= 0 || !_sources.TryGetValue(tokenName.Substring(0, dot), out var source) || source == null)
                return false;
            var property = source.GetType().GetProperty(tokenName.Substring(dot + 1), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property == null || property.GetIndexParameters().Length > 0)
                return false;
            value = Convert.ToString(property.GetValue(source), CultureInfo.CurrentCulture);
            return true;
        }

        public List<string> ListTokenNames(Predicate<string> filter)
        {
            var names = new List<string>();
            foreach (var rootName in _order)
            {
                var source = _sources[rootName];
                if (source == null)
                    continue;
                foreach (var property in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (property.GetIndexParameters().Length > 0)
                        continue;
                    string name = rootName + "." + property.Name;
                    if (filter == null || filter(name))
                        names.Add(name);
                }
            }
            return names;
        }
    }
}

namespace WelmeLio.Core.Text.Scripting
{
    /// <summary>Replaces the tokens of a template with the values its resolver gives.</summary>
    public class TokenProcessor
    {
        private readonly TokenParserDirect _parser;

        public TokenProcessor(TokenParserDirect parser, ITokenResolver resolver)
        {
            _parser = parser;
            Resolver = resolver;
        }

        public ITokenResolver Resolver { get; }

        /// <summary>The template with every token resolved; a token that cannot be resolved becomes <paramref name="missingValue"/>.</summary>
        public string ResolveStringTokens(string template, string missingValue)
        {
            if (string.IsNullOrEmpty(template))
                return template;
            var result = new StringBuilder();
            foreach (var part in _parser.Parse(template))
            {
                if (!part.IsToken)
                    result.Append(part.Text);
                else
                    result.Append(Resolver.TryResolve(part.Text, out var value) ? value : missingValue);
            }
            return result.ToString();
        }
    }
}
