/*
 * Binds dynamic member reads, member writes and conversions by reflecting over the target's
 * runtime type, or over the Type itself when the StaticCall flag is set. The get and set binders
 * take the same path: resolve an empty name to the type's default member, try a public field (name
 * matched ignoring case), then property accessors, and for gets only, same-named public methods.
 * The candidates go to OxygeneInvokeMemberBinder.FindMatch, and the chosen member becomes a call
 * or new expression. Every result is boxed to object and restricted on the target's type, and also
 * on the value's type for sets.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace BranoMex.Oxygene.Dynamic;

/// <summary>
/// Flag values follow declaration order: None = 0, IsVar = 1, IsOut = 2, so IsVar | IsOut = 3.
/// </summary>
[Flags]
public enum OxygeneArgumentMode
{
  None,
  IsVar,
  IsOut,
}

public class OxygeneGetMemberBinder: GetMemberBinder
{
  /// <summary>
  /// Holds the flags that pick static or instance lookup (StaticCall) and allow a method group as
  /// the result (GetMember).
  /// </summary>
  OxygeneBinderFlags fFlags;
  Type[] fTypeArgs;
  
    /// <summary>
    /// The base is told to ignore case, which matches the case-insensitive field lookup below.
    /// </summary>
    public OxygeneGetMemberBinder(OxygeneBinderFlags aFlags, String aName, int aCount, Type[] aTypeArgs): base(aName, true)
    {
      fFlags = aFlags;
      fTypeArgs = aTypeArgs;
    }

    /// <summary>
    /// Returns a field read when a field matches. Otherwise it gathers candidate members, lets
    /// FindMatch choose one with no arguments, and builds either the match's ready expression or a
    /// call to the chosen accessor or method.
    /// </summary>
    public override DynamicMetaObject FallbackGetMember(DynamicMetaObject target, DynamicMetaObject errorSuggestion)
    {
      String lName = Name;
      List<MethodBase> lMembers;

      if ((OxygeneBinderFlags.StaticCall & fFlags) != 0)
      {
        // In static mode the target's value is the Type whose members are read, not an instance of
        // it.
        var lInstance = (Type)target.Value;
        // An empty name means the default member named by DefaultMemberAttribute, which is
        // inherited here; if there is none, the static path throws at bind time.
        if (String.IsNullOrEmpty(lName))
        {
          var lDefaultMemberAttr = (lInstance.GetCustomAttributes(typeof(DefaultMemberAttribute), true) as DefaultMemberAttribute[]).FirstOrDefault();
          if (lDefaultMemberAttr == null)
            throw new OxygeneBinderException(Properties.Resources.strNoDefaultProperty);

          lName = lDefaultMemberAttr.MemberName;
        }

        // A field is tried before any property, so a field wins over a same-named property. Its
        // name is compared ignoring case.
        var lField = lInstance.GetField( lName, BindingFlags.Static | BindingFlags.Public | BindingFlags.IgnoreCase);
        if (lField != null)
        {
          Expression lResult = Expression.Field(null, lField);
          // The site expects an object result, so value-type results are boxed; an int field, for
          // example, becomes Convert(field, object).
          if (lResult.Type.IsValueType)
            lResult = Expression.Convert(lResult, typeof(Object));

          var lRestrictions = OxygeneBinder.Restrict(null, target);
          return new DynamicMetaObject(lResult, lRestrictions);
        }

        lMembers = OxygeneInvokeMemberBinder.GetPropertyAccessors(lInstance, lName, true, false);

        // Only with GetMember set does a name with no property fall back to public static methods;
        // their names must match exactly in case.
        if (((OxygeneBinderFlags.GetMember & fFlags) != 0) && lMembers == null)
        {
          var lMethod = lInstance.GetMethods(BindingFlags.Static | BindingFlags.Public);
          if (lMethod != null)
            lMethod = lMethod.Where(a => lName == a.Name).ToArray();

          if ((lMethod == null) || (lMethod.Length == 0))
            return OxygeneInvokeMemberBinder.Failure(target, null, errorSuggestion, String.Format(Properties.Resources.strNoPropertiesByThatName, lName, lInstance));


          lMembers = new List<MethodBase>();

          foreach(var lInfo in lMethod)
            lMembers.Add(lInfo);
        }

        if (lMembers == null)
          return OxygeneInvokeMemberBinder.Failure(target, null, errorSuggestion, String.Format(Properties.Resources.strNoPropertiesByThatName, lName, lInstance));
      }
      else
      {
        var lInstance = target.LimitType;
        if (String.IsNullOrEmpty(lName))
        {
          // Unlike the static path, a missing default member here yields a failure result, not a
          // thrown exception.
          var lDefaultMemberAttr = (lInstance.GetCustomAttributes(typeof(DefaultMemberAttribute), true) as DefaultMemberAttribute[]).FirstOrDefault();
          if (lDefaultMemberAttr == null)
            return OxygeneInvokeMemberBinder.Failure(target, null, errorSuggestion, Properties.Resources.strNoDefaultProperty);

          lName = lDefaultMemberAttr.MemberName;
        }

        var lField = lInstance.GetField( lName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
        if (lField != null)
        {
          // The target expression is typed object, so it is cast to the limit type before the
          // field is read.
          Expression lResult = Expression.Field(Expression.Convert(target.Expression, target.LimitType), lField);
          if (lResult.Type.IsValueType)
            lResult = Expression.Convert(lResult, typeof(Object));

          var lRestrictions = OxygeneBinder.Restrict(null, target);
          return new DynamicMetaObject(lResult, lRestrictions);
        }

        lMembers = OxygeneInvokeMemberBinder.GetPropertyAccessors(lInstance, lName, false, false);

        // Same method fallback as the static branch, but over public instance methods.
        if (((OxygeneBinderFlags.GetMember & fFlags) != 0) && lMembers == null)
        {
          var lMethod = lInstance.GetMethods(BindingFlags.Instance | BindingFlags.Public);
          if (lMethod != null)
            lMethod = lMethod.Where(a => (a.Name == lName )).ToArray();

          if ((lMethod == null) || (lMethod.Length == 0))
            return OxygeneInvokeMemberBinder.Failure(target, null, errorSuggestion, String.Format(Properties.Resources.strNoPropertiesByThatName, lName, lInstance));

          lMembers = new List<MethodBase>();

          foreach(var lInfo in lMethod)
            lMembers.Add(lInfo);
        }

        if (lMembers == null)
          return OxygeneInvokeMemberBinder.Failure(target, null, errorSuggestion, String.Format(Properties.Resources.strNoPropertiesByThatName, lName, lInstance));

      }
      // FindMatch gets the generic type arguments and no call arguments. A null result means no
      // overload fits; otherwise Item1 is the member, Item2 its argument expressions, and Item3,
      // when set, a finished expression.
      var lTuple = OxygeneInvokeMemberBinder.FindMatch(fTypeArgs, lMembers, new DynamicMetaObject[0]);
      if (lTuple == null)
        return OxygeneInvokeMemberBinder.Failure(target, null, errorSuggestion, Properties.Resources.strNoOverloadWithTheseParameters);

      Expression lExpr;
      if (lTuple.Item3 != null)
      {
        lExpr = lTuple.Item3;
      }
      else
      {
        // Invoke method
        try
        {
          if (lTuple.Item1 is ConstructorInfo)
            lExpr = Expression.New(lTuple.Item1 as ConstructorInfo, lTuple.Item2);
          else
          if ((OxygeneBinderFlags.StaticCall & fFlags) != 0)
            lExpr = Expression.Call(lTuple.Item1 as MethodInfo, lTuple.Item2);
          else
            lExpr = Expression.Call(Expression.Convert(target.Expression, target.LimitType), lTuple.Item1 as MethodInfo, lTuple.Item2);

          // A void call has no value, so a block yields null as the result.
          if ((lExpr.Type == null) || (lExpr.Type == typeof(void)))
            lExpr = Expression.Block(lExpr, Expression.Constant(null, typeof(object)));
        }
        catch (Exception ex)
        {
          lExpr = Expression.Block(Expression.Throw(Expression.Constant(ex)), Expression.Constant(null, typeof(object)));	
        }
      }

      if (lExpr.Type.IsValueType)
        lExpr = Expression.Convert(lExpr, typeof(Object));

      return new DynamicMetaObject(lExpr, OxygeneBinder.Restrict(null, target));
    }
}

public class OxygeneSetMemberBinder: SetMemberBinder
{
  OxygeneBinderFlags fFlags;
  Type[] fTypeArgs;
  
    public OxygeneSetMemberBinder(OxygeneBinderFlags aFlags, String aName, int aCount, Type[] aTypeArgs): base(aName, true)
    {
      fFlags = aFlags;
      fTypeArgs = aTypeArgs;
    }

    /// <summary>
    /// Mirrors FallbackGetMember but always assigns: a field is set directly, otherwise FindMatch
    /// picks a property setter, passing the value as the one argument.
    /// </summary>
    public override DynamicMetaObject FallbackSetMember(DynamicMetaObject target, DynamicMetaObject value, DynamicMetaObject errorSuggestion)
    {
      String lName = Name;
      List<MethodBase> lMembers;

      if ((OxygeneBinderFlags.StaticCall & fFlags) != 0)
      {
        var lInstance = (Type)target.Value;
        if (String.IsNullOrEmpty(lName))
        {
          var lDefaultMemberAttr = (lInstance.GetCustomAttributes(typeof(DefaultMemberAttribute), true) as DefaultMemberAttribute[]).FirstOrDefault();
          if (lDefaultMemberAttr == null)
            throw new OxygeneBinderException(Properties.Resources.strNoDefaultProperty);

          lName = lDefaultMemberAttr.MemberName;
        }

        var lField = lInstance.GetField( lName, BindingFlags.Static | BindingFlags.Public | BindingFlags.IgnoreCase);
        if (lField != null)
        {
          // IntConvert converts the incoming value from its runtime type to the field's type. The
          // assignment's own value, boxed if needed, is the result.
          Expression lResult = Expression.Assign(Expression.Field(null, lField), OxygeneBinder.IntConvert(value.Expression, value.LimitType, lField.FieldType));
          if (lResult.Type.IsValueType)
            lResult = Expression.Convert(lResult, typeof(Object));

          // The value is restricted as well, because the conversion built above depends on the
          // value's runtime type.
          var lRestrictions = OxygeneBinder.Restrict(OxygeneBinder.Restrict(null, target), value);
          return new DynamicMetaObject(lResult, lRestrictions);
        }

        lMembers = OxygeneInvokeMemberBinder.GetPropertyAccessors(lInstance, lName, true, true);

        if (lMembers == null)
          return OxygeneInvokeMemberBinder.Failure(target, new DynamicMetaObject[] {value}, errorSuggestion, String.Format(Properties.Resources.strNoPropertiesByThatName, lName, lInstance));
      }
      else
      {
        var lInstance = target.LimitType;
        if (String.IsNullOrEmpty(lName))
        {
          var lDefaultMemberAttr = (lInstance.GetCustomAttributes(typeof(DefaultMemberAttribute), true) as DefaultMemberAttribute[]).FirstOrDefault();
          if (lDefaultMemberAttr == null)
            return OxygeneInvokeMemberBinder.Failure(target, new DynamicMetaObject[] {value}, errorSuggestion, Properties.Resources.strNoDefaultProperty);

          lName = lDefaultMemberAttr.MemberName;
        }

        var lField = lInstance.GetField( lName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
        if (lField != null)
        {
          Expression lResult = Expression.Assign(Expression.Field(Expression.Convert(target.Expression, target.LimitType), lField), OxygeneBinder.IntConvert(value.Expression, value.LimitType, lField.FieldType));
          if (lResult.Type.IsValueType)
            lResult = Expression.Convert(lResult, typeof(Object));

          var lRestrictions = OxygeneBinder.Restrict(OxygeneBinder.Restrict(null, target), value);
          return new DynamicMetaObject(lResult, lRestrictions);
        }

        lMembers = OxygeneInvokeMemberBinder.GetPropertyAccessors(lInstance, lName, false, true);

        if (lMembers == null)
          return OxygeneInvokeMemberBinder.Failure(target, new DynamicMetaObject[] {value}, errorSuggestion, String.Format(Properties.Resources.strNoPropertiesByThatName, lName, lInstance));
      }


      // The value is passed as the single argument, so only accessors taking one parameter of a
      // compatible type can match.
      var lTuple = OxygeneInvokeMemberBinder.FindMatch(fTypeArgs, lMembers, new DynamicMetaObject[] { value } );
      if (lTuple == null)
        return OxygeneInvokeMemberBinder.Failure(target, new DynamicMetaObject[] {value}, errorSuggestion, Properties.Resources.strNoOverloadWithTheseParameters);

      Expression lExpr;
      if (lTuple.Item3 != null)
      {
        lExpr = lTuple.Item3;
      }
      else
      {
        // Invoke method
        try
        {
          if (lTuple.Item1 is ConstructorInfo)
            lExpr = Expression.New(lTuple.Item1 as ConstructorInfo, lTuple.Item2);
          else
          if ((OxygeneBinderFlags.StaticCall & fFlags) != 0)
            lExpr = Expression.Call(lTuple.Item1 as MethodInfo, lTuple.Item2);
          else
            lExpr = Expression.Call(Expression.Convert(target.Expression, target.LimitType), lTuple.Item1 as MethodInfo, lTuple.Item2);

          if ((lExpr.Type == null) || (lExpr.Type == typeof(void)))
            lExpr = Expression.Block(lExpr, Expression.Constant(null, typeof(object)));
        }
        catch (Exception ex)
        {
          lExpr = Expression.Block(Expression.Throw(Expression.Constant(ex)), Expression.Constant(null, typeof(object)));	
        }
      }

      if (lExpr.Type.IsValueType)
        lExpr = Expression.Convert(lExpr, typeof(Object));

      // The rule is cached per pair of target type and value type.
      return new DynamicMetaObject(lExpr, OxygeneBinder.Restrict(OxygeneBinder.Restrict(null, target), value));
    }
}
public class OxygeneConversionBinder : ConvertBinder
{
    /// <summary>
    /// Builds the conversion with IntConvert, from the target's runtime type to the binder's Type.
    /// If building it throws, errorSuggestion is used, or else an expression that rethrows the
    /// error when run.
    /// </summary>
    public override DynamicMetaObject FallbackConvert(DynamicMetaObject target, DynamicMetaObject errorSuggestion)
    {
      try
      {
        return new DynamicMetaObject(OxygeneBinder.IntConvert(target.Expression, target.LimitType, Type), OxygeneBinder.Restrict(null, target));
      }
      catch (Exception ex)
      {
        return new DynamicMetaObject(errorSuggestion?.Expression ?? Expression.Block(Expression.Throw(Expression.Constant(ex)), Expression.Constant(null, typeof(object))), OxygeneBinder.Restrict(null, target));
      }
    }
    public OxygeneConversionBinder(Type type, bool @explicit) : base(type, @explicit)
    {
    }
}
