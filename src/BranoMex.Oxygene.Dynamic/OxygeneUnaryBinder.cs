/*
 * Builds the fallback rule for a dynamic unary operator: the target is cast to its runtime type,
 * the matching expression node is built, and a value-type result is boxed to object.
 */
using System;
using System.Text;
using System.Dynamic;
using System.Linq.Expressions;

namespace BranoMex.Oxygene.Dynamic {
    public class OxygeneUnaryBinder : UnaryOperationBinder {

        public OxygeneUnaryBinder(ExpressionType aType) : base(aType) { }

        public override DynamicMetaObject FallbackUnaryOperation(DynamicMetaObject target, DynamicMetaObject errorSuggestion) {
            var expr = target.Expression;
            try {
                // Casting to LimitType lets Expression.Negate and the other factories find
                // operators defined on the runtime type rather than on object.
                if(expr.Type != target.LimitType)
                    expr = Expression.Convert(expr, target.LimitType);
                switch(Operation) {
                    case ExpressionType.Negate:
                        expr = Expression.Negate(expr); break;
                    case ExpressionType.Not:
                        expr = Expression.Not(expr); break;
                    case ExpressionType.OnesComplement:
                        expr = Expression.OnesComplement(expr); break;
                    case ExpressionType.UnaryPlus:
                        expr = Expression.UnaryPlus(expr); break;
                    default:
                        throw new OxygeneBinderException(Properties.Resources.strInvalidOperator);
                }
                if(expr.Type.IsValueType)
                    expr = Expression.Convert(expr, typeof(object));
            }
            catch(Exception ex) {
                // Any build failure, such as an operator the type lacks, turns into the error
                // suggestion or into a block that throws the caught exception when run; the
                // trailing null makes the block's type object.
                expr = errorSuggestion?.Expression ?? Expression.Block(Expression.Throw(Expression.Constant(ex)), Expression.Constant(null, typeof(object)));
            }
            return new DynamicMetaObject(expr, OxygeneBinder.Restrict(null, target));
        }
    }
}
