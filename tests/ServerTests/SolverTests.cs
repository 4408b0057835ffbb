/*
 * Solver function objects are placed in a minimal composite and fed string values, and each test
 * checks the result: a function's output, a rule table's validity or a role's connection flag.
 * Each test builds its own Pump, so no solver state carries from one test to the next. AddIn puts
 * a function into its pump before any parameter is set, and the rule and role tests build on the
 * same pump.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Solver;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    /// <summary>
    /// A template's functions solved for given values, the template built as the code generator
    /// writes one (a Composite holding its objects).
    /// </summary>
    public class SolverTests
    {
        /// <summary>
        /// The smallest composite the solver accepts: it overrides only the template metadata the
        /// base class asks for, with no facets and fixed identity values, and serves as the parent
        /// of the objects under test.
        /// </summary>
        private sealed class Pump : Composite
        {
            public Pump() : base("Pump") { }
            public override IList<Solver.Template> Facets => new List<Solver.Template>();
            public override string TemplateDescription => string.Empty;
            public override long TemplateId => 1;
            public override string TemplateIdentifier => "Pump";
            public override string TemplateType => "Application";
            public override string TemplateVersion => "1.0";
        }

        /// <summary>
        /// Returns the function already added to a pump, so "In" and "In.1" are set on a function
        /// that has a parent, as in a generated template.
        /// </summary>
        private static AddFunction AddIn(Pump pump)
        {
            var add = new AddFunction("Add", 1);
            pump.AddObject(add);
            return add;
        }

        [Fact]
        public void AnAddFunctionSumsItsInputsAndTakesABooleanAsANumber()
        {
            var add = AddIn(new Pump());

            // "In" and "In.1" are the two inputs that are summed. Here 2, plus "true" read as a
            // Boolean, which counts as 1, gives "3".
            add.SetParameterValue("In", "2");
            add.SetParameterValue("In.1", "true", CanonicalType.Boolean);

            Assert.Equal("3", add.Output.GetStringValue());
        }

        [Fact]
        public void AnOutputFedBackToItsInputOverflowsTheSolverStackWithTheLoopsPath()
        {
            var add = AddIn(new Pump());
            // Making the input "In" a dependent of the function's own output means each new output
            // sets the input again, so setting "In.1" recurses without end until the solver stops
            // it.
            add.Output.AddDependent(add.GetParameter("In"));

            var overflow = Assert.Throws<SolverStackOverflowException>(() => add.SetParameterValue("In.1", "1"));

            // The exception carries one entry per level of the recursion: 1000 in all, the first
            // being the output's path through pump, function and parameter.
            Assert.Equal(1000, overflow.ParameterStackInfo.Count);
            Assert.Equal("Pump|Add|Out", overflow.ParameterStackInfo[0]);
        }
    
        [Fact]
        public void ANumericFunctionTakesTextThatIsNoNumberAsZero()
        {
            var add = AddIn(new Pump());

            add.SetParameterValue("In", "2");
            // The text "pump" is not a number, so it counts as 0: 2 + 0 gives "2".
            add.SetParameterValue("In.1", "pump", CanonicalType.String);

            Assert.Equal("2", add.Output.GetStringValue());
        }

        [Fact]
        public void AnXorWithASingleFalseInputIsFalse()
        {
            var xor = new XorFunction("Xor", 1);
            new Pump().AddObject(xor);

            // An XOR over a single false input yields false, written "False" as the Boolean's
            // string form.
            xor.SetParameterValue("In", "false", CanonicalType.Boolean);

            Assert.Equal("False", xor.Output.GetStringValue());
        }

        [Fact]
        public void ARuleRequiringAFunctionsOutputHoldsOnlyWhileTheOutputIsSet()
        {
            var add = AddIn(new Pump());
            var row = new RuleRow("Rule");
            // A Required cell on the function's output. By the asserts that follow, an input of 0
            // leaves the rule failing and an input of 1 makes it hold.
            row.AddCell(new RuleCell("Out", RuleType.Required, add.Output));
            var table = new RuleTable("Rules", RuleTableType.Template);
            table.AddRow(row);

            add.SetParameterValue("In", "0");
            Assert.False(table.Validate(false));
            add.SetParameterValue("In", "1");
            Assert.True(table.Validate(false));
        }

        [Fact]
        public void ANestedRoleNoLongerInternallyConnectedLeavesItsParentRoleNotInternallyConnected()
        {
            var outer = new NullInterfaceRoleA("Outer");
            new Pump().AddObject(outer);
            var inner = new NullInterfaceRoleA("Inner");
            outer.AddObject(inner);

            // Switching the inner role's flag on and then off shows that the outer role follows
            // the nested role in both directions.
            inner.SetExplodedOrInternallyConnected(true);
            Assert.True(outer.IsInternallyConnected);
            inner.SetExplodedOrInternallyConnected(false);
            Assert.False(outer.IsInternallyConnected);
        }
    }
}
