/*
 * Resolves a dynamic binary operation into an expression tree when the operands supply no binding
 * of their own. FallbackBinaryOperation first picks a result type from the operation and the
 * operands' runtime types, using GetBestType to widen numeric pairs. It then converts both sides
 * through OxygeneBinder.IntConvert and builds the matching Expression node. Failures become either
 * the caller's error suggestion or an expression that throws OxygeneBinderException when run.
 * Every result is boxed to object and carries the restrictions OxygeneBinder.Restrict produces for
 * the target and then the argument.
 */
using System;
using System.Text;
using System.Linq.Expressions;
using System.Dynamic;

namespace BranoMex.Oxygene.Dynamic {
    /// <summary>
    /// One instance serves one ExpressionType, and the inherited Operation drives both switches in
    /// FallbackBinaryOperation.
    /// </summary>
    public class OxygeneBinaryBinder : BinaryOperationBinder {

        /// <summary>
        /// Returns the common type for two operands. If either type is assignable from the other,
        /// that type wins. Otherwise both must be primitive numerics, ranked sbyte/byte 1,
        /// short/ushort 2, int/uint 3, long/ulong 4, float 5 and double 6, and the higher rank is
        /// taken. Any other type on either side yields null, which the caller turns into an
        /// invalid-operands result.
        /// </summary>
        private Type GetBestType(Type aLeft, Type aRight) {
            // Identical types also end here, so string, bool or any reference type pair resolves
            // before the numeric tables are consulted.
            if(aLeft.IsAssignableFrom(aRight))
                return aLeft;
            if(aRight.IsAssignableFrom(aLeft))
                return aRight;
            //not the nicest way to do this but it sure is fast
            int lTypePrec, lRTypePrec;
            // The result is unsigned only when both sides are: the first switch sets the flag for
            // an unsigned left type, and the second clears it for any signed right type but never
            // sets it.
            bool lIsUnsigned = false;
            switch(Type.GetTypeCode(aLeft)) {
                case TypeCode.Double:
                    lTypePrec = 6; break;
                case TypeCode.Single:
                    lTypePrec = 5; break;
                case TypeCode.Byte:
                    lTypePrec = 1; lIsUnsigned = true; break;
                case TypeCode.Int16:
                    lTypePrec = 2; break;
                case TypeCode.Int32:
                    lTypePrec = 3; break;
                case TypeCode.Int64:
                    lTypePrec = 4; break;
                case TypeCode.SByte:
                    lTypePrec = 1; break;
                case TypeCode.UInt16:
                    lTypePrec = 2; lIsUnsigned = true; break;
                case TypeCode.UInt32:
                    lTypePrec = 3; lIsUnsigned = true; break;
                case TypeCode.UInt64:
                    lTypePrec = 4; lIsUnsigned = true; break;
                default:
                    return null;
            }
            // For example, byte with ushort gives ranks 1 and 2 and the flag stays set, so the
            // result is ushort. uint with int gives rank 3 on both sides, and the int on the right
            // clears the flag, so the result is int.
            switch(Type.GetTypeCode(aRight)) {
                case TypeCode.Double:
                    lRTypePrec = 6; break;
                case TypeCode.Single:
                    lRTypePrec = 5; break;
                case TypeCode.Byte:
                    lRTypePrec = 1; break;
                case TypeCode.Int16:
                    lRTypePrec = 2; lIsUnsigned = false; break;
                case TypeCode.Int32:
                    lRTypePrec = 3; lIsUnsigned = false; break;
                case TypeCode.Int64:
                    lRTypePrec = 4; lIsUnsigned = false; break;
                case TypeCode.SByte:
                    lRTypePrec = 1; lIsUnsigned = false; break;
                case TypeCode.UInt16:
                    lRTypePrec = 2; break;
                case TypeCode.UInt32:
                    lRTypePrec = 3; break;
                case TypeCode.UInt64:
                    lRTypePrec = 4; break;
                default:
                    return null;
            }
            // Ranks 5 and 6 ignore the flag, so uint with float gives float and ulong with double
            // gives double.
            switch(lTypePrec >= lRTypePrec ? lTypePrec : lRTypePrec) {
                case 1:
                    return lIsUnsigned ? typeof(byte) : typeof(sbyte);
                case 2:
                    return lIsUnsigned ? typeof(ushort) : typeof(short);
                case 3:
                    return lIsUnsigned ? typeof(uint) : typeof(int);
                case 4:
                    return lIsUnsigned ? typeof(ulong) : typeof(long);
                case 5:
                    return typeof(float);
                default:
                    return typeof(double);
            }

        }

        public OxygeneBinaryBinder(ExpressionType aType) : base(aType) { }

        /// <summary>
        /// Computes lType, the type of the result, and lMergedType, the type both operands are
        /// converted to. The two differ only for comparisons, where the operands meet in a common
        /// type but the result is bool.
        /// </summary>
        public override DynamicMetaObject FallbackBinaryOperation(DynamicMetaObject target, DynamicMetaObject arg, DynamicMetaObject errorSuggestion) {
            var expr = target.Expression;
            try {
                // LimitType is the runtime type of each operand's value, so the choice below
                // depends on the actual pair of types, not on the static expression types.
                var tType = target.LimitType;
                var rTtype = arg.LimitType;
                Type lType;
                Type lMergedType = null;
                switch(Operation) {
                    case ExpressionType.Add:
                    case ExpressionType.AddChecked:
                        // Add means concatenation when either side is a string or both are chars,
                        // so 'a' + 'b' and "x" + 5 both yield a string. Otherwise numeric widening
                        // applies.
                        if(((tType == typeof(string)) || (tType == typeof(char))) && ((rTtype == typeof(string)) || (rTtype == typeof(char))))
                            lType = typeof(string);
                        else if(((tType == typeof(string)) || (rTtype == typeof(string))))
                            lType = typeof(string);
                        else
                            lType = GetBestType(tType, rTtype);
                        break;
                    case ExpressionType.Divide:
                    case ExpressionType.Multiply:
                    case ExpressionType.MultiplyChecked:
                        lType = GetBestType(tType, rTtype);
                        break;
                    case ExpressionType.Equal:
                    case ExpressionType.NotEqual:
                    case ExpressionType.LessThan:
                    case ExpressionType.LessThanOrEqual:
                    case ExpressionType.GreaterThan:
                    case ExpressionType.GreaterThanOrEqual:
                        // The merged type drives the operand conversions, while the comparison
                        // node built later produces bool by itself.
                        lMergedType = GetBestType(tType, rTtype);
                        lType = typeof(bool);
                        break;
                    case ExpressionType.And:
                    case ExpressionType.AndAlso:
                    case ExpressionType.Or:
                    case ExpressionType.OrElse:
                    case ExpressionType.ExclusiveOr:
                    case ExpressionType.LeftShift:
                    case ExpressionType.RightShift:
                    case ExpressionType.Modulo:
                        // Bitwise, logical, shift and modulo operations accept only integer type
                        // codes on both sides. The result type is the left operand's type, so the
                        // right operand is converted to it; for example, long % int is computed as
                        // long.
                        switch(Type.GetTypeCode(tType)) {
                            case TypeCode.UInt64:
                            case TypeCode.Int64:
                            case TypeCode.UInt32:
                            case TypeCode.SByte:
                            case TypeCode.Byte:
                            case TypeCode.Int16:
                            case TypeCode.Int32:
                            case TypeCode.UInt16:
                                switch(Type.GetTypeCode(rTtype)) {
                                    case TypeCode.UInt64:
                                    case TypeCode.Int64:
                                    case TypeCode.UInt32:
                                    case TypeCode.SByte:
                                    case TypeCode.Byte:
                                    case TypeCode.Int16:
                                    case TypeCode.Int32:
                                    case TypeCode.UInt16:
                                        lType = tType;
                                        break;
                                    default:
                                        // A non-integer right operand gets the caller's error
                                        // suggestion if there is one. Otherwise it gets a block
                                        // that throws OxygeneBinderException with the
                                        // invalid-operands message and ends in a typed null, so
                                        // the block's type is object.
                                        return new DynamicMetaObject(errorSuggestion?.Expression ?? Expression.Block(Expression.Throw(Expression.New(typeof(OxygeneBinderException).GetConstructor(new Type[] { typeof(string) }), Expression.Constant(Properties.Resources.strInvalidOperands))), Expression.Constant(null, typeof(object)))
                                            , OxygeneBinder.Restrict(OxygeneBinder.Restrict(null, target), arg));
                                }
                                break;
                            default:
                                return new DynamicMetaObject(errorSuggestion?.Expression ?? Expression.Block(Expression.Throw(Expression.New(typeof(OxygeneBinderException).GetConstructor(new Type[] { typeof(string) }), Expression.Constant(Properties.Resources.strInvalidOperands))), Expression.Constant(null, typeof(object)))
                                    , OxygeneBinder.Restrict(OxygeneBinder.Restrict(null, target), arg));
                        }
                        break;
                    case ExpressionType.Subtract:
                    case ExpressionType.SubtractChecked:
                        lType = GetBestType(tType, rTtype);
                        break;
                    case ExpressionType.TypeIs:
							// A type test needs the right operand to be a Type value. The instance
							// restriction on that exact object keeps the rule from being reused
							// for a different Type.
							if(arg.Value is Type) return new DynamicMetaObject(Expression.TypeIs(target.Expression, arg.Value as Type), OxygeneBinder.Restrict(null, target)
								.Merge(BindingRestrictions.GetInstanceRestriction(arg.Expression, arg.Value)));
							// This is thrown while binding, inside the try, so the catch below
							// turns it into a rule that rethrows the same exception when run.
							throw new OxygeneBinderException(Properties.Resources.strInvalidOperator);
                    default:
                        // Operation kinds not listed above, such as Power, fail with the
                        // invalid-operator message.
                        return new DynamicMetaObject(errorSuggestion?.Expression ?? Expression.Block(Expression.Throw(Expression.New(typeof(OxygeneBinderException).GetConstructor(new Type[] { typeof(string) }), Expression.Constant(Properties.Resources.strInvalidOperator))), Expression.Constant(null, typeof(object)))
                            , OxygeneBinder.Restrict(OxygeneBinder.Restrict(null, target), arg));
                }
                // GetBestType returned null because one side is a non-numeric type unrelated to
                // the other, for example bool with int.
                if(lType == null)
                   return new DynamicMetaObject(errorSuggestion?.Expression ?? Expression.Block(Expression.Throw(Expression.New(typeof(OxygeneBinderException).GetConstructor(new Type[] { typeof(string) }), Expression.Constant(Properties.Resources.strInvalidOperands))), Expression.Constant(null, typeof(object)))
                        , OxygeneBinder.Restrict(OxygeneBinder.Restrict(null, target), arg));
                if(lMergedType == null)
                    lMergedType = lType;
                var rexpr = arg.Expression;
                // A conversion is added only when an operand's static expression type differs from
                // the merged type; the LimitType passed alongside describes the value the operand
                // actually holds.
                if(expr.Type != lMergedType)
                    expr = OxygeneBinder.IntConvert(expr, tType, lMergedType);
                if(rexpr.Type != lMergedType)
                    rexpr = OxygeneBinder.IntConvert(rexpr, rTtype, lMergedType);
                // This switch only builds the node. Its cases mirror the first switch, and the
                // checked kinds share the factory of their unchecked counterpart.
                switch(Operation) {
                    case ExpressionType.Add:
                    case ExpressionType.AddChecked:
                        //string concat is special
                        if(lMergedType == typeof(string))
                            expr = Expression.Call(typeof(string).GetMethod("Concat", new Type[] { typeof(string), typeof(string) }), expr, rexpr);
                        else
                            expr = Expression.Add(expr, rexpr);
                        break;
                    case ExpressionType.And:
                        expr = Expression.And(expr, rexpr); break;
                    case ExpressionType.AndAlso:
                        expr = Expression.AndAlso(expr, rexpr); break;
                    case ExpressionType.Divide:
                        // When both operands are of an integer merged type this builds integer
                        // division, so 7 / 2 with int operands gives 3.
                        expr = Expression.Divide(expr, rexpr); break;
                    case ExpressionType.Equal:
                        expr = Expression.Equal(expr, rexpr); break;
                    case ExpressionType.ExclusiveOr:
                        expr = Expression.ExclusiveOr(expr, rexpr); break;
                    case ExpressionType.GreaterThan:
                        expr = Expression.GreaterThan(expr, rexpr); break;
                    case ExpressionType.GreaterThanOrEqual:
                        expr = Expression.GreaterThanOrEqual(expr, rexpr); break;
                    case ExpressionType.LeftShift:
                        expr = Expression.LeftShift(expr, rexpr); break;
                    case ExpressionType.LessThan:
                        expr = Expression.LessThan(expr, rexpr); break;
                    case ExpressionType.LessThanOrEqual:
                        expr = Expression.LessThanOrEqual(expr, rexpr); break;
                    case ExpressionType.Modulo:
                        expr = Expression.Modulo(expr, rexpr); break;
                    case ExpressionType.Multiply:
                    case ExpressionType.MultiplyChecked:
                        expr = Expression.Multiply(expr, rexpr); break;
                    case ExpressionType.NotEqual:
                        expr = Expression.NotEqual(expr, rexpr); break;
                    case ExpressionType.Or:
                        expr = Expression.Or(expr, rexpr); break;
                    case ExpressionType.OrElse:
                        expr = Expression.OrElse(expr, rexpr); break;
                    case ExpressionType.RightShift:
                        expr = Expression.RightShift(expr, rexpr); break;
                    case ExpressionType.Subtract:
                    case ExpressionType.SubtractChecked:
                        expr = Expression.Subtract(expr, rexpr); break;
                    default:
                        return new DynamicMetaObject(errorSuggestion?.Expression ?? Expression.Block(Expression.Throw(Expression.New(typeof(OxygeneBinderException).GetConstructor(new Type[] { typeof(string) }), Expression.Constant(Properties.Resources.strInvalidOperator))), Expression.Constant(null, typeof(object)))
                            , OxygeneBinder.Restrict(OxygeneBinder.Restrict(null, target), arg));
                }
            }
            catch(Exception ex) {
                // Exceptions raised while building are deferred, such as Expression.Add finding no
                // operator for the merged type. The returned rule throws the captured exception
                // when it runs.
                expr = errorSuggestion?.Expression ?? Expression.Block(Expression.Throw(Expression.Constant(ex)), Expression.Constant(null, typeof(object)));
            }
            // The binder's result is object, so bool and numeric results are boxed first.
            if(expr.Type.IsValueType)
                expr = Expression.Convert(expr, typeof(object));
            return new DynamicMetaObject(expr, OxygeneBinder.Restrict(OxygeneBinder.Restrict(null, target), arg));
        }
    }
}
