/*
 * Checks OxygeneBinder's call-site binders by building each one into a dynamic expression and
 * running it against a Sample instance or its type. The cases cover member calls with overloads,
 * optional and params arguments, explicit generic arguments, static calls, constructors, property
 * get and set, binary and unary operators, and conversions. They also check the exceptions and
 * messages raised for missing, unmatched and ambiguous members. Sample provides exactly the
 * overload shapes these cases need.
 */
using System;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using BranoMex.Oxygene.Dynamic;
using Xunit;

namespace DallaRix.Tests
{
    public class Sample
    {
        public Sample() { }
        public Sample(int value) { Value = value; }
        public int Value { get; set; }
        public string Join(string a, string b = "-") { return a + b; }
        public string Join(int a) { return "int"; }
        public int Sum(params int[] values) { return values.Sum(); }
        public int Head(int first, params int[] rest) { return first; }
        public string Opt(string s = "x", int n = 0) { return s + n; }
        public string Kind<T>(T value) { return typeof(T).Name; }
        public static int Twice(int x) { return 2 * x; }
        /// <summary>
        /// The two Pick overloads make a call with two ints ambiguous, because each needs one
        /// argument widened to long.
        /// </summary>
        public string Pick(long a, int b) { return "long,int"; }
        public string Pick(int a, long b) { return "int,long"; }
    }

    public class OxygeneTests
    {
        private static object Run(CallSiteBinder binder, params object[] operands)
        {
            // Each operand becomes a constant typed as object, so the binder sees only runtime
            // types, as with dynamic. The cast gives access to the binder's ReturnType.
            var dynamicExpr = Expression.Dynamic(binder, ((DynamicMetaObjectBinder)binder).ReturnType, operands.Select(o => (Expression)Expression.Constant(o, typeof(object))));
            // The result is converted to object so that value-type results fit Func<object>.
            return Expression.Lambda<Func<object>>(Expression.Convert(dynamicExpr, typeof(object))).Compile()();
        }

        private static OxygeneArgument[] Args(int count)
        {
            // The count covers only the arguments, not the target. Call("Join", 1) with operands
            // sample, "a" passes one argument.
            return Enumerable.Range(0, count).Select(i => new OxygeneArgument(OxygeneArgumentMode.None)).ToArray();
        }

        private static CallSiteBinder Call(OxygeneBinderFlags flags, string name, int count)
        {
            // Null means no explicit generic type arguments are given.
            return OxygeneBinder.InvokeMember(flags, name, null, Args(count));
        }

        [Fact]
        public void InvokeMember_PicksOverloadsDefaultsAndParams()
        {
            var sample = new Sample();
            // "a" alone fills a, and b takes its default "-".
            Assert.Equal("a-", Run(Call(OxygeneBinderFlags.None, "Join", 1), sample, "a"));
            Assert.Equal("ab", Run(Call(OxygeneBinderFlags.None, "Join", 2), sample, "a", "b"));
            // An int argument picks Join(int) over the string overload.
            Assert.Equal("int", Run(Call(OxygeneBinderFlags.None, "Join", 1), sample, 3));
            Assert.Equal(6, Run(Call(OxygeneBinderFlags.None, "Sum", 3), sample, 1, 2, 3));
            // With no arguments the params array is empty, and its sum is 0.
            Assert.Equal(0, Run(Call(OxygeneBinderFlags.None, "Sum", 0), sample));
            // The int 5 cannot fill the string s, so s keeps "x" and 5 goes to n.
            Assert.Equal("x5", Run(Call(OxygeneBinderFlags.None, "Opt", 1), sample, 5));
            // An explicit type argument of object makes T Object even though 5 is an int.
            Assert.Equal("Object", Run(OxygeneBinder.InvokeMember(OxygeneBinderFlags.None, "Kind", new[] { typeof(object) }, Args(1)), sample, 5));
        }

        [Fact]
        public void StaticCallAndConstructor_BindOnAType()
        {
            // With StaticCall or Constructor, the first operand is the Type itself rather than an
            // instance.
            Assert.Equal(14, Run(Call(OxygeneBinderFlags.StaticCall, "Twice", 1), typeof(Sample), 7));
            var made = (Sample)Run(Call(OxygeneBinderFlags.Constructor, "", 1), typeof(Sample), 5);
            Assert.Equal(5, made.Value);
        }

        [Fact]
        public void Properties_AreReadAndWritten()
        {
            var sample = new Sample();
            Run(Call(OxygeneBinderFlags.PropertySet, "Value", 1), sample, 9);
            Assert.Equal(9, sample.Value);
            // The lower-case "value" still finds Value, so property lookup ignores case.
            Assert.Equal(9, Run(Call(OxygeneBinderFlags.PropertyGet, "value", 0), sample));
        }

        [Fact]
        public void MissingMember_ThrowsWithResourceTextUnlessOptional()
        {
            var ex = Assert.Throws<OxygeneBinderException>(() => Run(Call(OxygeneBinderFlags.None, "Nope", 0), new Sample()));
            Assert.Contains("has no methods by the name", ex.Message);
            Assert.Throws<OxygeneBinderException>(() => Run(Call(OxygeneBinderFlags.PropertyGet, "Nope", 0), new Sample()));
            // With RequireSomething, a missing member yields null instead of an exception.
            Assert.Null(Run(Call(OxygeneBinderFlags.RequireSomething, "Nope", 0), new Sample()));
            var noMatch = Assert.Throws<OxygeneBinderException>(() => Run(Call(OxygeneBinderFlags.None, "Twice", 1), new Sample(), "x"));
            Assert.Equal("no overload with these parameters", noMatch.Message);
            // Head needs its first argument, so a call with none is refused.
            Assert.Throws<OxygeneBinderException>(() => Run(Call(OxygeneBinderFlags.None, "Head", 0), new Sample()));
        }

        [Fact]
        public void AmbiguousCall_Throws()
        {
            var ex = Assert.Throws<OxygeneAmbigiousOverloadException>(() => Run(Call(OxygeneBinderFlags.None, "Pick", 2), new Sample(), 1, 2));
            Assert.Equal("Ambigious overload found.", ex.Message);
            Assert.Contains("Pick", ex.ToString());
        }

        [Fact]
        public void BinaryOperations_PromoteConcatenateAndCompare()
        {
            // An int and a double are promoted to double: 1 + 2.5 gives 3.5. An int and a long
            // give the long 6.
            Assert.Equal(3.5, Run(OxygeneBinder.BinaryOperation(OxygeneBinderFlags.None, ExpressionType.Add, null, null), 1, 2.5));
            Assert.Equal(6L, Run(OxygeneBinder.BinaryOperation(OxygeneBinderFlags.None, ExpressionType.Multiply, null, null), 2, 3L));
            // A string on either side makes Add concatenate, giving "a1".
            Assert.Equal("a1", Run(OxygeneBinder.BinaryOperation(OxygeneBinderFlags.None, ExpressionType.Add, null, null), "a", 1));
            Assert.Equal(true, Run(OxygeneBinder.BinaryOperation(OxygeneBinderFlags.None, ExpressionType.GreaterThan, null, null), 5, 2.5));
            Assert.Equal(1, Run(OxygeneBinder.BinaryOperation(OxygeneBinderFlags.None, ExpressionType.Modulo, null, null), 7, 3));
            // Two distinct exception objects compare unequal.
            Assert.Equal(false, Run(OxygeneBinder.BinaryOperation(OxygeneBinderFlags.None, ExpressionType.Equal, null, null), new Exception(), new ArgumentException()));
            // Modulo of the double 7.0 and the int 3 is refused with this message.
            var ex = Assert.Throws<OxygeneBinderException>(() => Run(OxygeneBinder.BinaryOperation(OxygeneBinderFlags.None, ExpressionType.Modulo, null, null), 7.0, 3));
            Assert.Equal("Invalid operands", ex.Message);
        }

        [Fact]
        public void UnaryOperationsAndConversion()
        {
            Assert.Equal(-5, Run(OxygeneBinder.UnaryOperation(OxygeneBinderFlags.None, ExpressionType.Negate, null), 5));
            Assert.Equal(false, Run(OxygeneBinder.UnaryOperation(OxygeneBinderFlags.None, ExpressionType.Not, null), true));
            var ex = Assert.Throws<OxygeneBinderException>(() => Run(OxygeneBinder.UnaryOperation(OxygeneBinderFlags.None, ExpressionType.Decrement, null), 5));
            Assert.Equal("Invalid operator/argument count", ex.Message);
            // Convert parses the string "42" into the int 42.
            Assert.Equal(42, Run(OxygeneBinder.Convert(OxygeneBinderFlags.None, typeof(int)), "42"));
            Assert.Equal("x", Run(OxygeneBinder.Convert(OxygeneBinderFlags.ExplicitConversion, typeof(string)), 'x'));
        }
    }
}
