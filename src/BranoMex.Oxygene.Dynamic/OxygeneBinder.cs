/*
 * Turns operation requests into call-site binders and provides two helpers the binders share. One
 * helper builds the restrictions that decide when a cached rule may be reused; the other builds a
 * conversion expression from a current type to a target type. BinaryOperation and UnaryOperation
 * pass on only the operator, and Invoke goes through InvokeMember with an empty name.
 */
using System;
using System.Text;
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Linq.Expressions;

namespace BranoMex.Oxygene.Dynamic {
    public static class OxygeneBinder {
        /// <summary>
        /// A null aPrev counts as empty. A meta-object known to hold null gets a null-instance
        /// test, because null has no type to check; any other gets a test on its LimitType.
        /// </summary>
        internal static BindingRestrictions Restrict(BindingRestrictions aPrev, DynamicMetaObject aNew) {
            return (aPrev??BindingRestrictions.Empty).Merge(
                (aNew.HasValue && aNew.Value == null) ? BindingRestrictions.GetInstanceRestriction(aNew.Expression, null) : BindingRestrictions.GetTypeRestriction(aNew.Expression, aNew.LimitType));
        }

        /// <summary>
        /// Chooses by type: object is cast through, a string headed for a number is parsed ("42" to
        /// int calls int.Parse("42")), a char becomes new string(c, 1), anything else headed for
        /// string calls ToString, and the rest is a plain cast.
        /// </summary>
        internal static Expression IntConvert(Expression aExpr, Type aCurrType, Type aType) {
            if(aCurrType == typeof(object))
                return Expression.Convert(Expression.Convert(aExpr, aCurrType), aType);
            // The SByte-to-Decimal type-code range covers every integer and floating type and
            // decimal, but not Boolean or Char.
            if(    (aCurrType == typeof(string))
                && (Type.GetTypeCode(aType) >= TypeCode.SByte) && (Type.GetTypeCode(aType) <= TypeCode.Decimal) )
                return Expression.Call(aType.GetMethod("Parse", new Type[] { typeof(string) }), Expression.Convert(aExpr, typeof(string)));
            else if((aType == typeof(string)) && (aCurrType != aType)) {
                if(aCurrType == typeof(char))
                    return Expression.New(typeof(string).GetConstructor(new Type[] { typeof(char), typeof(int) }), Expression.Convert(aExpr, typeof(char)), Expression.Constant(1));
                else
                    return Expression.Call(aExpr, typeof(object).GetMethod("ToString", new Type[] { }));
            }else
                return Expression.Convert(Expression.Convert(aExpr, aCurrType), aType);
        }

        public static CallSiteBinder BinaryOperation(OxygeneBinderFlags aFlags, ExpressionType aOperator, OxygeneArgument aArg1, OxygeneArgument aArg2) {
            return new OxygeneBinaryBinder(aOperator);
        }

        public static CallSiteBinder UnaryOperation(OxygeneBinderFlags aflags, ExpressionType aOperator, OxygeneArgument aArg) {
            return new OxygeneUnaryBinder(aOperator);
        }

        public static CallSiteBinder Convert(OxygeneBinderFlags aFlags, Type aTarget) {
            return new OxygeneConversionBinder(aTarget, ((aFlags & OxygeneBinderFlags.Unwrap) != OxygeneBinderFlags.None));
        }

        public static CallSiteBinder Invoke(OxygeneBinderFlags aFlags, OxygeneArgument[] aArgs) {
            return InvokeMember(OxygeneBinderFlags.None, "", null, aArgs);
        }

        public static CallSiteBinder InvokeMember(OxygeneBinderFlags aFlags, string aName, Type[] aTypeArgs, OxygeneArgument[] aArgs) {
            // A null aArgs counts as zero arguments; a set needs exactly one, a get exactly none,
            // and anything else gets the general invoke binder.
            if(((aFlags & OxygeneBinderFlags.PropertySet) != OxygeneBinderFlags.None) && ((aArgs?.Length ?? 0) == 1))
                return new OxygeneSetMemberBinder(aFlags, aName, aArgs?.Length ?? 0, aTypeArgs);
            else if(((aFlags & OxygeneBinderFlags.PropertyGet) != OxygeneBinderFlags.None) && ((aArgs?.Length ?? 0) == 0))
                return new OxygeneGetMemberBinder(aFlags, aName, aArgs?.Length ?? 0, aTypeArgs);
            else
                return new OxygeneInvokeMemberBinder(aFlags, aName, aArgs?.Length ?? 0, aTypeArgs);
        }
    }
}
