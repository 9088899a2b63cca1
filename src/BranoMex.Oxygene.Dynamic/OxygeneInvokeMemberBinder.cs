/*
 * Resolves dynamic member calls, field and property access, constructor calls and delegate
 * invocations by reflection when the target supplies no binding itself. FallbackInvokeMember reads
 * the flags to choose between the static members of a Type value and the members of the target's
 * runtime type, collects candidate methods and hands them to FindMatch. FindMatch maps arguments
 * to parameters, including defaults and params arrays, and ranks the fitting candidates through
 * BetterFunctionMember and its helpers. It returns the chosen method with converted argument
 * expressions, or an expression that throws on ambiguity. Every result is boxed to object and
 * restricted on the target and all arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Linq.Expressions;
using System.Dynamic;
using System.Reflection;

namespace BranoMex.Oxygene.Dynamic
{
  public class OxygeneInvokeMemberBinder : InvokeMemberBinder 
  {
    /// <summary>
    /// Selects the binding mode; the alias names in OxygeneBinderFlags test the same bits.
    /// </summary>
    internal OxygeneBinderFlags fFlags;
    /// <summary>
    /// Explicit generic arguments for the call. When non-empty, only candidates with exactly that
    /// many generic parameters survive, and the winner is closed over these types.
    /// </summary>
    internal Type[] fTypeArgs;

    /// <summary>
    /// Returns the public getters or setters of every static or instance property whose name
    /// matches aName without regard to case.
    /// </summary>
    internal static List<System.Reflection.MethodBase> GetPropertyAccessors(Type aType, string aName, bool aStatic, bool aSet)
    {
      var lPI = aType.GetProperties((aStatic ? BindingFlags.Static : BindingFlags.Instance) | BindingFlags.Public | BindingFlags.IgnoreCase);
      // IgnoreCase does not filter GetProperties, so the name match is done here by lowercasing
      // both sides; several properties can match, for instance overloaded indexers.
      if (lPI != null) lPI = lPI.Where(a => a.Name.ToLower() == aName.ToLower()).ToArray();
      // Null means no property has that name. An empty list means such properties exist but none
      // has a public accessor of the requested kind, and that case later fails in FindMatch as no
      // fitting overload.
      if ((lPI == null) || (lPI.Length==0)) return null;
        
      List<MethodBase> lRes = new List<MethodBase>();
      foreach(var el in lPI)
      {
        var meth = aSet ? el.GetSetMethod(false) : el.GetGetMethod(false);
        if (meth != null) lRes.Add(meth);
      }
      return lRes;
    }

    /// <summary>
    /// Builds the failure rule with restrictions over the target and every argument. Its body is
    /// the caller's error suggestion or else a block that throws OxygeneBinderException with msg
    /// and then yields a typed null, so the block's type is object.
    /// </summary>
    internal static DynamicMetaObject Failure(DynamicMetaObject target, DynamicMetaObject[] args, DynamicMetaObject errorSuggestion, String msg)
    {
      var r = OxygeneBinder.Restrict(null, target);
      if (args!=null)
      for (int i = 0; i < args.Length; i++)
        r = OxygeneBinder.Restrict(r, args[i]);

      var lResultSuggestion = errorSuggestion == null ? null : errorSuggestion.Expression;
      if (lResultSuggestion == null)
      {
        lResultSuggestion = Expression.Block(Expression.Throw(Expression.New(typeof(OxygeneBinderException).GetConstructor(new [] {typeof(String)}), Expression.Constant(msg))), Expression.Constant(null, typeof(Object)));
      }
      return new DynamicMetaObject(lResultSuggestion, r);
    }

    /// <summary>
    /// Returns null when no candidate fits, or a tuple whose third item is a throwing expression
    /// when the best candidates tie. Otherwise it returns the method, closed over aTypeArgs when
    /// given, plus one argument expression per parameter. The generic-arity filter removes entries
    /// from aPosibilities in place.
    /// </summary>
    internal static Tuple<MethodBase, Expression[], Expression> FindMatch(Type[] aTypeArgs, List<System.Reflection.MethodBase> aPosibilities, DynamicMetaObject[] args)
    {
      // Non-generic candidates have zero generic arguments, so explicit type arguments remove
      // them.
      if ((aTypeArgs != null) && (aTypeArgs.Length > 0))
        for(int i=aPosibilities.Count-1; i>=0; i--)
          if (aPosibilities[i].GetGenericArguments().Length != aTypeArgs.Length)
            aPosibilities.RemoveAt(i);

      // lMatches[j] maps each argument index to a parameter index of candidate j and stays null
      // when the candidate does not fit. lParamsArrayPos[j] is the first argument packed into a
      // params array, or -1 when none is.
      var lMatches = new int[aPosibilities.Count][];
      var lParamsArrayPos = new int[aPosibilities.Count];
      for (int j = aPosibilities.Count - 1; j >= 0; j--)
      {
        lParamsArrayPos[j] = -1;
        var lParams = aPosibilities[j].GetParameters();
        var lParamCount = lParams.Length;
        var lOffset = 0;
        var lIsParams = false;

        // lOffset counts the parameters that have defaults; the arity checks treat the rest as
        // required.
        for (int i = 0; i < lParamCount; i++)
          if ((lParams[i].Attributes & ParameterAttributes.HasDefault) != 0)
             lOffset ++;

        // The last parameter is treated as a params array only when it carries
        // ParamArrayAttribute.
        if (lParamCount == 0 || (lParams[lParamCount - 1].GetCustomAttributes(typeof(ParamArrayAttribute), false).Length == 0))
        {
          // the method doesn't have any pex args either. So we can ONLY call it if all params without a default are provided.
          if ((args.Length < lParamCount - lOffset) || (args.Length > lParamCount))
            continue;
          lIsParams = false;
        }
        else
        {
          // we have some pex args. They are optional. All params before them without a default must be provided.
          if (args.Length < lParamCount - 1 - lOffset)
            continue;
          lIsParams = true;
        }

        // lParamsPos walks the parameters while i walks the arguments, and in params-array mode
        // lParamsPos stays on the last parameter.
        var lParamPos = new int[args.Length];

        var lParamsPos = 0;
        var lModeIsParamArray = false;
        
        // Take M(int a, int b = 0, params string[] c) with arguments (1, "x", "y"). 1 fills a. "x"
        // does not fit b, so b is skipped through its default and "x" is retried on c, where it is
        // packed and lParamsArrayPos becomes 1. "y" is packed too, giving the map [0, 2, 2].
        for (int i = 0; i < args.Length; i++)
        {
          var lArgParams = false;

          if (lParamsPos < lParamCount)
          {
            var lCurrentParam = lParams[lParamsPos];
            var lParamSlotType = FixGen(aTypeArgs, lCurrentParam.ParameterType);

            // A direct fit to the params slot is refused while more arguments follow, so those
            // arguments are packed. A single final argument of the array type itself passes
            // through unpacked.
            if (!lModeIsParamArray && !((lParamsPos == lParamCount - 1) && lIsParams && (i<args.Length-1)) && IsCompatibleParameterType(args[i].LimitType, lParamSlotType))
            {
              lArgParams = true;
              lParamPos[i] = lParamsPos;
              lParamsPos++;
            }
            else if ((lParamSlotType.IsArray && lIsParams && (lParamsPos == lParamCount - 1)) && IsCompatibleParameterType(args[i].LimitType, lParamSlotType.GetElementType()))
            {
              lArgParams = true;
              lParamPos[i] = lParamsPos;
              lModeIsParamArray = true;
              if (lParamsArrayPos[j] == -1) lParamsArrayPos[j] = i;
            }
            else if ((lCurrentParam.Attributes & ParameterAttributes.HasDefault) != 0)
            {
              lParamsPos++;
              lArgParams = true;
              i--; // try the same argument on the next parameter
            }
          }

          if (!lArgParams)
          {
            // An argument that fits nowhere, or one left over after the last parameter, rejects
            // the candidate.
            lParamsPos = -1;
            break;
          }
        }

        if (lParamsPos == -1)
          continue;
        lMatches[j] = lParamPos;
      }

      // A single pass picks the winner: each fitting candidate replaces the current best when
      // BetterFunctionMember reports it as better.
      var lBest = -1;
      for (int j = 0; j < aPosibilities.Count; j++)
      {
        if (lMatches[j] == null) continue;
        if (lBest == -1)
          lBest = j;
        else if (BetterFunctionMember(aTypeArgs, args, aPosibilities[lBest],  lMatches[lBest], lParamsArrayPos[lBest], aPosibilities[j], lMatches[j], lParamsArrayPos[j]))
          lBest = j;
      }

      List<MethodBase> lAmbigious = null;
      // Every other fitting candidate that the winner does not beat counts as a tie. All ties plus
      // the winner go into OxygeneAmbigiousOverloadException, which is thrown when the rule runs.
      for (int j = 0; j < aPosibilities.Count; j++)
      {
        if ((lMatches[j] == null) || (j==lBest))
          continue;
        if (!BetterFunctionMember(aTypeArgs, args, aPosibilities[j], lMatches[j], lParamsArrayPos[j], aPosibilities[lBest], lMatches[lBest], lParamsArrayPos[lBest]))
        {
          if (lAmbigious == null)
          {
            lAmbigious = new List<MethodBase>();
            lAmbigious.Add(aPosibilities[lBest]);
          }
          lAmbigious.Add(aPosibilities[j]);
        }
      }
      if (lAmbigious != null) return new Tuple<MethodBase, Expression[], Expression>(null, null, Expression.Block(Expression.Throw(Expression.New(typeof(OxygeneAmbigiousOverloadException).GetConstructor(new[] { typeof(MethodBase[]) }), Expression.Constant(lAmbigious.ToArray()))), Expression.Constant(null, typeof(Object))));

      // No candidate fits, and the caller reports that no overload takes these arguments.
      if (lBest == -1) return null;

      List<Expression> rParams = null;
      var rPex = aPosibilities[lBest];
      // A generic method is closed here so that the parameter types read below are concrete.
      if ((aTypeArgs != null) && (aTypeArgs.Length > 0))
        rPex = ((MethodInfo)rPex).MakeGenericMethod(aTypeArgs);
      var sParams = rPex.GetParameters();
      var rArgs = new Expression[sParams.Length];
      var ParamIdx = lMatches[lBest];

      // Arguments at or after the params start are converted to the element type and collected.
      // All others are converted to their mapped parameter's type and stored in that parameter's
      // slot.
      for (int i = 0; i < args.Length; i++)
      {
        var lArg = args[i].Expression;
        if ((lParamsArrayPos[lBest] != -1) && (i >= lParamsArrayPos[lBest]))
        {
          lArg = OxygeneBinder.IntConvert(lArg, args[i].LimitType, sParams[sParams.Length - 1].ParameterType.GetElementType());
          if (rParams == null) rParams = new System.Collections.Generic.List<Expression>();
          rParams.Add(lArg);
        }
        else
        {
          lArg = OxygeneBinder.IntConvert(lArg, args[i].LimitType, sParams[ParamIdx[i]].ParameterType);
          rArgs[ParamIdx[i]] = lArg;
        }
      }

      // The packed arguments become one array-creation expression in the last slot.
      if (rParams != null) 
        rArgs[rArgs.Length-1] = Expression.NewArrayInit(sParams[sParams.Length - 1].ParameterType.GetElementType(), rParams);

      // add default values for the rest, and an empty array for params without values
      for (int i=rArgs.Length-1; i>= 0; i--)
        if (rArgs[i] == null) 
          rArgs[i] = sParams[i].IsDefined(typeof(ParamArrayAttribute), false) ? (Expression)Expression.NewArrayInit(sParams[i].ParameterType.GetElementType()) : Expression.Constant(sParams[i].RawDefaultValue, sParams[i].ParameterType);

      return new Tuple<System.Reflection.MethodBase, Expression[], Expression>(rPex, rArgs, null);
    }

    /// <summary>
    /// Replaces a bare generic parameter with the explicit type argument at its position. A type
    /// that merely contains one, such as T[] or List&lt;T&gt;, is returned unchanged, as is a
    /// parameter whose position has no supplied argument.
    /// </summary>
    internal static Type FixGen(Type[] aTypeArgs, Type aType)
    {
      if (aType == null) return null;

      if (aType.IsGenericParameter)
      {
        var i = aType.GenericParameterPosition;
        if (i < (aTypeArgs != null ? aTypeArgs.Length : 0)) return aTypeArgs[i];
      }

      return aType;
    }

    /// <summary>
    /// Looser than assignability. Any integer or floating source is accepted for float or double,
    /// any integer for any integer width including narrowing such as long to byte, and string or
    /// char for string. Everything else falls back to IsAssignableFrom, and decimal and char are
    /// outside the numeric lists.
    /// </summary>
    internal static bool IsCompatibleParameterType(Type aSrc, Type aType)
    {
      if (aType == null) return false;

      TypeCode lSrc = Type.GetTypeCode(aSrc);
      TypeCode lDest = Type.GetTypeCode(aType);

      if ((lDest == TypeCode.Double || lDest == TypeCode.Single) && (lSrc == TypeCode.Int32 || lSrc == TypeCode.UInt16 || lSrc == TypeCode.UInt32 || lSrc == TypeCode.Int64 || lSrc == TypeCode.UInt64 || lSrc == TypeCode.Double || lSrc == TypeCode.Single || lSrc == TypeCode.Byte|| lSrc == TypeCode.Int16|| lSrc == TypeCode.SByte)) 
        return true;

      if ((lDest == TypeCode.UInt32 || lDest == TypeCode.Int32 || lDest == TypeCode.Int64 || lDest == TypeCode.UInt64 || lDest == TypeCode.SByte|| lDest == TypeCode.Byte|| lDest == TypeCode.UInt16|| lDest == TypeCode.Int16) && (lSrc == TypeCode.UInt32 || lSrc == TypeCode.Int32 || lSrc == TypeCode.Int64 || lSrc == TypeCode.UInt64 || lSrc == TypeCode.SByte|| lSrc == TypeCode.Byte|| lSrc == TypeCode.UInt16|| lSrc == TypeCode.Int16)) 
        return true;

      if ((lSrc == TypeCode.String || lSrc == TypeCode.Char) && lDest == TypeCode.String) 
        return true;

      return aType.IsAssignableFrom(aSrc);
    }

    /// <summary>
    /// Returns true when aCurrent should replace aBest. The tie-breakers apply in order: conversion
    /// quality per argument, summed numeric distances, non-generic over generic, no params array
    /// over a params array, fewer declared parameters, instance over static, and finally more
    /// specific parameter types.
    /// </summary>
    internal static bool BetterFunctionMember(Type[] aTypeArgs, DynamicMetaObject[] Params, MethodBase aBest, int[] aBestOffsets, int aBestIsParams, MethodBase aCurrent, int[] aCurrentOffsets, int aCurrentIsParams)
    {
      var rBetter = false;
      var lSameWithConversion = false;
      var lBestConvDist = 0;
      var lCandConvDist = 0;
      
      var lBestParams = aBest.GetParameters();
      var lCandParams = aCurrent.GetParameters();
  
      // The two target types of each argument are compared, and a params slot is compared by its
      // element type.
      for (int i = 0; i < Params.Count(); i++)
      {
        var lBestParam   = FixGen(aTypeArgs, lBestParams [aBestOffsets[i]].ParameterType);
        var lCurrentParam = FixGen(aTypeArgs, lCandParams[aCurrentOffsets[i]].ParameterType);

        if (aBestIsParams == aBestOffsets[i])
          lBestParam = lBestParam.GetElementType();

        if (aCurrentIsParams == aCurrentOffsets[i])
          lCurrentParam = lCurrentParam.GetElementType();

        if (lBestParam.Equals(lCurrentParam)) 
          continue;

        // When both parameters and the argument are numeric, the argument's distance to each
        // parameter is summed and the comparison below is skipped for this argument.
        if (lBestParam != null && lCurrentParam != null)
        {
            switch (Type.GetTypeCode(lBestParam))
            {
              case TypeCode.Int32:
              case TypeCode.UInt16:
              case TypeCode.UInt32:
              case TypeCode.Int64:
              case TypeCode.UInt64:
              case TypeCode.Double:
              case TypeCode.Single:
              case TypeCode.Byte:
              case TypeCode.Int16:
              case TypeCode.SByte:
                switch (Type.GetTypeCode(lCurrentParam))
                {
                  case TypeCode.Int32:
                  case TypeCode.UInt16:
                  case TypeCode.UInt32:
                  case TypeCode.Int64:
                  case TypeCode.UInt64:
                  case TypeCode.Double:
                  case TypeCode.Single:
                  case TypeCode.Byte:
                  case TypeCode.Int16:
                  case TypeCode.SByte:
                    {
                      var lLcTarg = Params[i].LimitType;
                      if (lLcTarg != null)
                      {
                        switch (Type.GetTypeCode(lLcTarg))
                        {
                          case TypeCode.Int32:
                          case TypeCode.UInt16:
                          case TypeCode.UInt32:
                          case TypeCode.Int64:
                          case TypeCode.UInt64:
                          case TypeCode.Double:
                          case TypeCode.Single:
                          case TypeCode.Byte:
                          case TypeCode.Int16:
                          case TypeCode.SByte:
                            lBestConvDist = lBestConvDist + GetTypeDistance(lBestParam, lLcTarg);
                            lCandConvDist = lCandConvDist + GetTypeDistance(lCurrentParam, lLcTarg);
                            lSameWithConversion = true;
                            continue;
                        }
                      }
                    }
                    break;
                }
                break;
            }
        }
        // A result of 1 means aBest converts this argument better, which ends the comparison in
        // aBest's favour. A result of -1 records an advantage for aCurrent and keeps checking.
        switch (BetterConversionFromExpression(Params[i], lBestParam, lCurrentParam))
        {
          case 1: return false; // better conversion exists
          case -1: rBetter = true; continue;
          default: break;
        }
      }

      if (rBetter) return true;
      // For example, an int argument against short and long parameters gives distances 5 and 1, so
      // the long overload wins.
      if (lSameWithConversion && lBestConvDist != lCandConvDist)
      {
        return lBestConvDist > lCandConvDist;
      }

      var lBestGens = aBest.GetGenericArguments();
      var lCurrentGens = aCurrent.GetGenericArguments();
      // A non-generic candidate beats a generic incumbent, and a generic candidate loses to a
      // non-generic one.
      if ((lBestGens != null && lBestGens.Length > 0) && (lCurrentGens == null || lCurrentGens.Length == 0))
        return true;
      if ((lCurrentGens != null && lCurrentGens.Length > 0) && (lBestGens == null || lBestGens.Length == 0))
        return false;

      if ((aBestIsParams != -1) && (aCurrentIsParams == -1))
        return true;

      if ((aBestIsParams == -1) && (aCurrentIsParams != -1))
        return false;

      // Between candidates that are otherwise equal, fewer declared parameters wins.
      if (lBestParams.Length > lCandParams.Length)
        return true;

      if (lBestParams.Length < lCandParams.Length)
        return false;

      // An instance method beats a static one that is otherwise equal.
      if (aBest.IsStatic && !aCurrent.IsStatic)
        return true;
      if (!aBest.IsStatic && aCurrent.IsStatic)
        return false;

      // As a last resort the declared types are compared by structure through IsMoreSpecific.
      // These types are not substituted with aTypeArgs.
      for (int i = 0; i < Params.Count(); i++)
      {
        Type lBestParam = lBestParams[aBestOffsets[i]].ParameterType;
        Type lCurrentParam = lCandParams[aCurrentOffsets[i]].ParameterType;

        switch (IsMoreSpecific(lBestParam, lCurrentParam))
        {
          case 1: return false; // better param exists
          case -1: rBetter = true; continue;
          default: break;
        }
      }

      return rBetter;
    }

    /// <summary>
    /// Filter for GetMethods; it reads fName, so fName must be set before any lookup.
    /// </summary>
    internal bool EqualName(System.Reflection.MemberInfo a)
    {
      return String.Equals(a.Name, fName, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Scores converting aSrc to aDest using the same numeric ranks as the binary binder; lower is
    /// closer, and 1000 marks a non-numeric type on either side.
    /// </summary>
    internal static int GetTypeDistance(Type aDest, Type aSrc)
    {
      int lDist;
      int lSrc;
      var lDestSigned = false;
      var lSrcSigned = false;

      switch (Type.GetTypeCode(aDest))
      {
        case TypeCode.Double: lDist = 6; break;
        case TypeCode.Single: lDist = 5; break;
        case TypeCode.Int16: lDist = 2; break;
        case TypeCode.Int32: lDist = 3; break;
        case TypeCode.Int64: lDist =  4; break;
        case TypeCode.SByte: lDist =  1; break;
        // lDestSigned and lSrcSigned are set for the unsigned types, so a penalty applies whenever
        // signedness differs.
        case TypeCode.Byte: lDist = 1; lDestSigned = true; break;
        case TypeCode.UInt16: lDist = 2; lDestSigned = true; break;
        case TypeCode.UInt32: lDist = 3; lDestSigned = true; break;
        case TypeCode.UInt64: lDist = 4; lDestSigned = true; break;
        default: 
          // object is most distant
          return 1000;
      }

      switch (Type.GetTypeCode(aSrc))
      {
        case TypeCode.Double: lSrc = 6; break;
        case TypeCode.Single: lSrc = 5; break;
        case TypeCode.Int16: lSrc = 2; break;
        case TypeCode.Int32: lSrc = 3; break;
        case TypeCode.Int64: lSrc = 4; break;
        case TypeCode.SByte: lSrc = 1; break;
        case TypeCode.Byte: lSrc = 1; lSrcSigned = true; break;
        case TypeCode.UInt16: lSrc = 2; lSrcSigned = true; break;
        case TypeCode.UInt32: lSrc = 3; lSrcSigned = true; break;
        case TypeCode.UInt64: lSrc = 4; lSrcSigned = true; break;
        default: 
          // object is most distant
          return 1000;
      }

      // Widening costs the rank gap, narrowing costs the gap plus 4, and a change of signedness
      // adds another 4. So int to long costs 1, long to int 5, int to uint 4 and long to byte 11.
      var dist = lDist - lSrc;
      if (dist < 0) dist = -dist + 4;
      if (lDestSigned != lSrcSigned) dist = dist + 4;

      return dist;
    }

    /// <summary>
    /// Compares how well one argument converts to two parameter types: 1 favours aBestParam, -1
    /// favours aCurrentParam and 0 favours neither.
    /// </summary>
    internal static int BetterConversionFromExpression(DynamicMetaObject aExpr, Type aBestParam, Type aCurrentParam)
    {
      if (aBestParam.Equals(aCurrentParam))
      {
        return 0;
      }

      var t2 = aExpr.LimitType;
      // A null argument prefers a parameter that can hold null, so object or int? beats int. When
      // both parameters can hold null, or neither can, it is a tie.
      if ((t2 == typeof(Object)) && (aExpr.Value == null))
      {
        if ((aBestParam.IsValueType && (!IsNullable(aBestParam))) && (!(aCurrentParam.IsValueType && (!IsNullable(aCurrentParam)))))
        {
          return -1;
        }
        if ((!(aBestParam.IsValueType && (!IsNullable(aBestParam)))) && ((aCurrentParam.IsValueType && (!IsNullable(aCurrentParam)))))
        {
          return 1;
        }
        return 0;
      }

      if (t2 == null)
      {
        return 0;
      }
      // An exact match with the argument's runtime type wins outright.
      if (t2.Equals(aBestParam))
      {
        return 1;
      }
      if (t2.Equals(aCurrentParam))
      {
        return -1;
      }
      // If one parameter type converts to the other but not back, it is the more specific target;
      // for example string beats object and int beats double.
      if (IsCompatibleParameterType(aBestParam, aCurrentParam) && (!IsCompatibleParameterType(aCurrentParam, aBestParam)))
      {
        return 1;
      }
      if (IsCompatibleParameterType(aCurrentParam, aBestParam) && (!IsCompatibleParameterType(aBestParam, aCurrentParam)))
      {
        return -1;
      }

      // For an integer argument, an integer parameter beats a non-integer one, and between two
      // integers the smaller GetTypeDistance wins. For example, a short argument prefers int
      // (distance 1) over long (distance 2).
      switch (Type.GetTypeCode(t2))
      {
        case TypeCode.UInt32:
        case TypeCode.Int32:
        case TypeCode.Int64:
        case TypeCode.UInt64:
        case TypeCode.SByte:
        case TypeCode.Byte:
        case TypeCode.UInt16:
        case TypeCode.Int16:
          {
            var lBestIsInteger = false;
            switch (Type.GetTypeCode(aBestParam))
            {
              case TypeCode.UInt32:
              case TypeCode.Int32:
              case TypeCode.Int64:
              case TypeCode.UInt64:
              case TypeCode.SByte:
              case TypeCode.Byte:
              case TypeCode.UInt16:
              case TypeCode.Int16:
                lBestIsInteger = true;
                break;
            }

            var lCurrentIsInteger = false;
            switch (Type.GetTypeCode(aCurrentParam))
            {
              case TypeCode.UInt32:
              case TypeCode.Int32:
              case TypeCode.Int64:
              case TypeCode.UInt64:
              case TypeCode.SByte:
              case TypeCode.Byte:
              case TypeCode.UInt16:
              case TypeCode.Int16:
                lCurrentIsInteger = true;
                break;
            }

            if (lBestIsInteger && !lCurrentIsInteger)
              return 1;
            if (!lBestIsInteger && lCurrentIsInteger)
              return -1;

            if (lBestIsInteger && lCurrentIsInteger)
            {
              var lDistBest = GetTypeDistance(aBestParam, t2);
              var lDistCurrent = GetTypeDistance(aCurrentParam, t2);
              if (lDistBest < lDistCurrent)
                return 1;
              else if (lDistBest > lDistCurrent)
                return -1;
            }
          }
          break;
      }
      // Finally, a parameter the argument's type is compatible with beats one it is not compatible
      // with.
      if (IsCompatibleParameterType(t2, aBestParam) && (!IsCompatibleParameterType(t2, aCurrentParam)))
      {
        return 1;
      }
      if (IsCompatibleParameterType(t2, aCurrentParam) && (!IsCompatibleParameterType(t2, aBestParam)))
      {
        return -1;
      }
      return 0;
    }

    /// <summary>
    /// Compares declared types by structure, returning 1 when lBestParam is more specific, -1 when
    /// lCurrentParam is and 0 otherwise; null on either side is a tie.
    /// </summary>
    internal static int IsMoreSpecific(Type lBestParam, Type lCurrentParam)
    {
      if (lBestParam == null) return 0;
      if (lCurrentParam == null) return 0;

      // both delegates then collect return types
      if (typeof(Delegate).IsAssignableFrom(lBestParam) && typeof(Delegate).IsAssignableFrom(lCurrentParam))
      {
        // Of two delegate types, the one whose Invoke takes fewer parameters counts as more
        // specific. Equal counts fall through to the generic and array checks.
        System.Reflection.MethodInfo lDlgMethBest = lBestParam.GetMethod("Invoke");
        System.Reflection.MethodInfo lDlgMethCurrent = lCurrentParam.GetMethod("Invoke");

        if (lDlgMethBest != null && lDlgMethCurrent != null)
        {
          if ((lDlgMethBest.GetParameters() != null ? lDlgMethBest.GetParameters().Length : 0) < (lDlgMethCurrent.GetParameters() != null ? lDlgMethCurrent.GetParameters().Length : 0))
          {
            return 1;
          }
          if ((lDlgMethBest.GetParameters() != null ? lDlgMethBest.GetParameters().Length : 0) > (lDlgMethCurrent.GetParameters() != null ? lDlgMethCurrent.GetParameters().Length : 0))
          {
            return -1;
          }
        }
      }

      if (lBestParam.IsGenericType && lCurrentParam.IsGenericType)
      {
        Type[] lBestGenTyParams = lBestParam.GetGenericArguments();
        Type[] lCurrentGenTyParams = lCurrentParam.GetGenericArguments();
        
        // Generic types with the same number of arguments are compared argument by argument. A
        // consistent lean decides, while wins for both sides give 0.
        if ((lBestGenTyParams != null ? lBestGenTyParams.Length : 0) == (lCurrentGenTyParams != null ? lCurrentGenTyParams.Length : 0))
        {
          int lBetter = 0;
          for (int i=(lBestGenTyParams != null ? lBestGenTyParams.Length : 0) - 1; i >= 0; i--)
          {
            switch (IsMoreSpecific(lBestGenTyParams[i], lCurrentGenTyParams[i]))
            {
              case 1: 
                if (lBetter >= 0) lBetter = 1;
                else return 0;
                break;
              case -1: 
                if (lBetter <= 0) lBetter = -1;
                else return 0;
                break;
            }
          }
          return lBetter;
        }
      }
      // Arrays are compared by element type, recursively.
      if (lBestParam.IsArray && lCurrentParam.IsArray)
      {
        return IsMoreSpecific(lBestParam.GetElementType(), lCurrentParam.GetElementType());
      }

      return 0;
    }

    internal static bool IsNullable(Type aType)
    {
      return aType.IsGenericType && (aType.GetGenericTypeDefinition() == typeof(Nullable<>));
    }

    /// <summary>
    /// ignoreCase is passed as true, and CallInfo carries only the argument count, so no argument
    /// names are available.
    /// </summary>
    public OxygeneInvokeMemberBinder(OxygeneBinderFlags aFlags, String aName, int aCount, Type[] aTypeArgs) : base(aName, true, new CallInfo(aCount))
    {
      fFlags = aFlags;
      fTypeArgs = aTypeArgs;
    }

    /// <summary>
    /// Name being resolved by the current call. It is reset from Name on each FallbackInvokeMember,
    /// may be replaced by a default member name or Invoke, and is read by EqualName.
    /// </summary>
    internal string fName;
    /// <summary>
    /// With the Constructor flag (the same bit as StaticCall), target.Value must be a Type and only
    /// its static members or public constructors are searched; otherwise the target's runtime type
    /// is searched. The Getter and Setter flags route to fields and property accessors. An empty
    /// name selects the default member, a constructor or a delegate's Invoke.
    /// </summary>
    public override DynamicMetaObject FallbackInvokeMember(DynamicMetaObject target, DynamicMetaObject[] args, DynamicMetaObject errorSuggestion)
    {
      var lSpecializedBinding = ((OxygeneBinderFlags.Constructor & fFlags) != 0);
      
      fName = Name;
      List<System.Reflection.MethodBase> lMethods;
      // These restrictions cover the target and every argument and are shared by every rule
      // returned below.
      var rStatement = OxygeneBinder.Restrict(null, target);
      if (args!=null)
      for (int i = 0; i < args.Length; i++)
        rStatement = OxygeneBinder.Restrict(rStatement, args[i]);

      if (lSpecializedBinding)
      {
        var lType = (Type)target.Value;
        if (((OxygeneBinderFlags.Getter & fFlags) != 0) || ((OxygeneBinderFlags.Setter & fFlags) != 0))
        {
          // An empty name together with Getter or Setter means the member named by
          // DefaultMemberAttribute, such as Item for a C# indexer.
          if (string.IsNullOrEmpty(fName))
          {
            var lDefP = ((object[])lType.GetCustomAttributes(typeof(System.Reflection.DefaultMemberAttribute), true)).OfType<System.Reflection.DefaultMemberAttribute>().FirstOrDefault();
            // On this path a missing default member throws during binding rather than returning a
            // failure rule.
            if (lDefP == null) throw new OxygeneBinderException(BranoMex.Oxygene.Dynamic.Properties.Resources.strNoDefaultProperty);
            fName = lDefP.MemberName;
          }

          var lFld = lType.GetField(fName, BindingFlags.IgnoreCase | BindingFlags.Static | BindingFlags.Public);
          // A field is used only with no arguments for a read, or exactly one argument, the new
          // value, for a write; otherwise the lookup continues with properties.
          if ((args.Length == ((OxygeneBinderFlags.Getter & fFlags) != 0 ? 0 : 1)) && (lFld != null))
          {
            Expression lRes;
            if ((OxygeneBinderFlags.Getter & fFlags) != 0)
              lRes = Expression.Field(null, lFld);
            else
              lRes = Expression.Assign(Expression.Field(null, lFld), OxygeneBinder.IntConvert(args[0].Expression, args[0].LimitType, lFld.FieldType));
            // An assignment yields the field's type, so both reads and writes are boxed when the
            // field holds a value type.
            if (lRes.Type.IsValueType) lRes = Expression.Convert(lRes, typeof(Object));
            return new DynamicMetaObject(lRes, rStatement);
          }

          lMethods = GetPropertyAccessors(lType, fName, true, (OxygeneBinderFlags.Setter & fFlags) != 0);
          // A getter call with no arguments and no matching property falls back to the static
          // methods of that name.
          if (((OxygeneBinderFlags.Getter & fFlags) != 0) && (lMethods == null) && (args.Length == 0))
          {
            // assume indexer passed, so go after methods
            var mt = lType.GetMethods(BindingFlags.Public | BindingFlags.Static).Where(EqualName).ToArray();
            if ((mt == null) || (mt.Length == 0))
              return Failure(target, args, errorSuggestion, String.Format(BranoMex.Oxygene.Dynamic.Properties.Resources.strNoPropertiesByThatName, fName, lType));
            lMethods = new List<MethodBase>();
            foreach (var el in mt)
              lMethods.Add(el);
          }
          if (lMethods == null) 
            return Failure(target, args, errorSuggestion, String.Format(BranoMex.Oxygene.Dynamic.Properties.Resources.strNoPropertiesByThatName, fName, lType));
        }
        else
        // constructor or 'hard' method
          if (string.IsNullOrEmpty(fName))
          {
            // constructor
            var lConstr = lType.GetConstructors(BindingFlags.Instance | BindingFlags.Public);
            // An empty name without Getter or Setter means a constructor call on the Type, and
            // only public instance constructors are candidates.
            if ((lConstr == null) || (lConstr.Length == 0))
              return Failure(target, args, errorSuggestion, BranoMex.Oxygene.Dynamic.Properties.Resources.strNoConstructors);
            lMethods = new List<MethodBase>();
            foreach (var el in lConstr)
              lMethods.Add(el);
          }
          else
          {
            // Static calls on a Type see only public methods, matched by name without regard to
            // case.
            var mt = lType.GetMethods(BindingFlags.Static | BindingFlags.Public).Where(EqualName).ToArray();
            if ((mt == null) || (mt.Length == 0))
              return Failure(target, args, errorSuggestion, String.Format(BranoMex.Oxygene.Dynamic.Properties.Resources.strNoMethodsByThatName, fName, lType));
            lMethods = new List<MethodBase>();
            foreach (var el in mt)
              lMethods.Add(el);
          }

      }
      else
      {
        var lType = target.LimitType;

        if (((OxygeneBinderFlags.Getter & fFlags) != 0) || ((OxygeneBinderFlags.Setter & fFlags) != 0))
        {
          if (string.IsNullOrEmpty(fName))
          {
            var lDefP = ((object[])lType.GetCustomAttributes(typeof(DefaultMemberAttribute), true)).OfType<DefaultMemberAttribute>().FirstOrDefault();
            if (lDefP == null) return Failure(target, args, errorSuggestion, BranoMex.Oxygene.Dynamic.Properties.Resources.strNoDefaultProperty);
            fName = lDefP.MemberName;
          }

          // Both instance and static fields are searched on the runtime type.
          var lFld = lType.GetField(fName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
          if ((args.Length == ((OxygeneBinderFlags.Getter & fFlags) != 0 ? 0 : 1)) && (lFld != null))
          {
            Expression lRes;
            if ((OxygeneBinderFlags.Getter & fFlags) != 0)
              lRes = Expression.Field(Expression.Convert(target.Expression, target.LimitType), lFld);
            else
              lRes = Expression.Assign(Expression.Field(Expression.Convert(target.Expression, target.LimitType), lFld), OxygeneBinder.IntConvert(args[0].Expression, args[0].LimitType, lFld.FieldType));
            if (lRes.Type.IsValueType) lRes = Expression.Convert(lRes, typeof(Object));
            return new DynamicMetaObject(lRes, rStatement);
          }

          lMethods = GetPropertyAccessors(lType, fName, false, (OxygeneBinderFlags.Setter & fFlags) != 0);
          if (((OxygeneBinderFlags.Getter & fFlags) != 0) && (lMethods == null) && (args.Length == 0))
          {
            // assume indexer passed, so go after methods
            var mt = lType.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public).Where(EqualName).ToArray();
            if ((mt == null) || (mt.Length == 0))
              return Failure(target, args, errorSuggestion, String.Format(BranoMex.Oxygene.Dynamic.Properties.Resources.strNoPropertiesByThatName, fName, lType));
            lMethods = new List<MethodBase>();
            foreach (var el in mt)
              lMethods.Add(el);
          }

          if (lMethods == null) 
            return Failure(target, args, errorSuggestion, String.Format(BranoMex.Oxygene.Dynamic.Properties.Resources.strNoPropertiesByThatName, fName, lType));
        }
        else
        {
          // Invoking a target without a member name is allowed only for delegates, and it is
          // mapped to their Invoke method; any other target throws during binding.
          if (string.IsNullOrEmpty(fName))
            if (typeof(Delegate).IsAssignableFrom(lType)) fName = "Invoke"; else throw new OxygeneBinderException(String.Format(BranoMex.Oxygene.Dynamic.Properties.Resources.strCannotInvokeNonDelegate, lType));
          // Unlike the static path, instance calls also consider non-public methods.
          var mt = lType.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(EqualName).ToArray();
          if ((mt == null) || (mt.Length == 0))
          {
            // With RequireSomething (OptCall), a missing method yields null instead of an error.
            if ((OxygeneBinderFlags.RequireSomething & fFlags) != 0)
              return new DynamicMetaObject(Expression.Constant(null, typeof(Object)), rStatement);

            return Failure(target, args, errorSuggestion, String.Format(BranoMex.Oxygene.Dynamic.Properties.Resources.strNoMethodsByThatName, fName, lType));
          }
          lMethods = new List<MethodBase>();
          foreach (var el in mt)
            lMethods.Add(el);
        }
      }

      // FindMatch may remove candidates from lMethods when explicit type arguments are given.
      var lMatch = FindMatch(fTypeArgs, lMethods, args);

      if (lMatch == null)
        return Failure(target, args, errorSuggestion, BranoMex.Oxygene.Dynamic.Properties.Resources.strNoOverloadWithTheseParameters);

      Expression lResExpression;

      // Item3 is set only for the ambiguity case, and its throwing expression becomes the rule
      // body.
      if (lMatch.Item3 != null)
        lResExpression = lMatch.Item3;
      else
        try
        {
          // build the call!
          if (lMatch.Item1 is System.Reflection.ConstructorInfo)
            lResExpression = Expression.New((System.Reflection.ConstructorInfo)lMatch.Item1, lMatch.Item2);
          else if (lSpecializedBinding || lMatch.Item1.IsStatic)
            lResExpression = Expression.Call((System.Reflection.MethodInfo)lMatch.Item1, lMatch.Item2);
          else
            lResExpression = Expression.Call(Expression.Convert(target.Expression, target.LimitType), (System.Reflection.MethodInfo)lMatch.Item1, lMatch.Item2);
          // Void calls, including setter accessors, get a trailing typed null so the rule always
          // produces an object value.
          if ((lResExpression.Type == null) || (lResExpression.Type == typeof(void))) lResExpression = Expression.Block(lResExpression, Expression.Constant(null, typeof(Object)));
        }
        catch (Exception e)
        {
          // blow up this call
          lResExpression = Expression.Block(
              Expression.Throw(Expression.Constant(e)),
              Expression.Constant(null, typeof(Object))
          );
        }

      // Value-type results are boxed because the rule must produce object.
      if (lResExpression.Type.IsValueType) lResExpression = Expression.Convert(lResExpression, typeof(Object));

      return new DynamicMetaObject(lResExpression, rStatement);
    }

    /// <summary>
    /// Plain invocation reuses the member path with this binder's Name, so an empty name on a
    /// delegate target calls Invoke.
    /// </summary>
    public override DynamicMetaObject FallbackInvoke(DynamicMetaObject target, DynamicMetaObject[] args, DynamicMetaObject errorSuggestion)
    {
      return FallbackInvokeMember(target, args, errorSuggestion);
    }
  }
}
