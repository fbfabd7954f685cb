// Stand-in for the vendor framework WelmeLio.Core (not available): an expression evaluator whose
// parameters ([Name]) are supplied by the caller. Hands on to NCalc.
using System;
using WelmeLio.Core.Expression.Parse;

namespace WelmeLio.Core.Expression.Parse
{
    /// <summary>The value the caller supplies for a parameter.</summary>
    public class ParameterArgs : EventArgs
    {
        public object Result { get; set; }

        public bool HasResult { get; set; }
    }

    public delegate void EvaluateParameterHandler(string name, ParameterArgs args);
}

namespace WelmeLio.Core.Expression.Extended
{
    public class ExtendedExpression
    {
        private readonly NCalc.Expression _expression;

        public ExtendedExpression(string expression)
        {
            _expression = new NCalc.Expression(expression ?? string.Empty);
            _expression.EvaluateParameter += (name, args) =>
            {
                var parameterArgs = new ParameterArgs();
                EvaluateParameter?.Invoke(name, parameterArgs);
                if (parameterArgs.HasResult)
                    args.Result = parameterArgs.Result;
            };
        }

        /// <summary>Raised for each parameter the expression reads.</summary>
        public event EvaluateParameterHandler EvaluateParameter;

        public bool HasErrors() => _expression.HasErrors();

        public object Evaluate() => _expression.Evaluate();
    }
}
