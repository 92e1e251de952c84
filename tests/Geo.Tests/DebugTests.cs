/*
 * Checks that the debug value modifiers step the value they reach through their getter and setter,
 * stopping at the bounds instead of wrapping.
 */
using System;
using Xunit;

namespace Geo.Tests
{
    public class DebugTests
    {
        private class IntModifier : DebugValueModifier_Int
        {
            /// <summary>
            /// The assertions below fit bounds 0 and 10 with a step of 4: 5 goes to 9, then 13
            /// stops at 10, and 3 stepped down gives -1, which stops at 0.
            /// </summary>
            public IntModifier(Func<int> _get, Action<int> _set) : base(_get, _set, 0, 10, 4) { }
        }

        private class EnumModifier : DebugValueModifier_Enum
        {
            public EnumModifier(Func<Enum> _get, Action<Enum> _set) : base(typeof(DebugValueModifierTypes), _get, _set) { }
        }

        [Fact]
        public void ValueModifiers_StepThePointedValueWithinBounds()
        {
            int value = 5;
            var number = new IntModifier(() => value, _v => value = _v);
            number.ChangeModifier(true);
            Assert.Equal(9, value);
            number.ChangeModifier(true);
            Assert.Equal(10, value);
            value = 3;
            number.ChangeModifier(false);
            Assert.Equal(0, value);

            DebugValueModifierTypes type = DebugValueModifierTypes.Float;
            var kind = new EnumModifier(() => type, _v => type = (DebugValueModifierTypes)_v);
            // Stepping up from Float gives Int, and a further step up leaves Int in place, so the
            // enum does not wrap.
            kind.ChangeModifier(true);
            Assert.Equal(DebugValueModifierTypes.Int, type);
            kind.ChangeModifier(true);
            Assert.Equal(DebugValueModifierTypes.Int, type);
            kind.ChangeModifier(false);
            Assert.Equal(DebugValueModifierTypes.Float, type);
        }
    }
}
