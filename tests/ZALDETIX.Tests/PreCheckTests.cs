/*
 * Checks that PreCheck.StartPreCheck returns no codes for the default project and exactly one code
 * for each input fault. Evaluation runs first, as DoCalc does, so a support is placed before the
 * pre-check.
 */
using System;
using System.Collections.Generic;
using MUF.Calculate;
using Xunit;
using ZALDETIX.Project;

namespace ZALDETIX.Tests
{
    public class PreCheckTests
    {
        /// <summary>
        /// Pre-checks the default project after the given change, once Evaluation has placed its
        /// support, as DoCalc does.
        /// </summary>
        private static List<int> PreCheckOf(Action<Base> change)
        {
            Base project = new Base();
            // The change comes before Evaluation, so the placed support reflects it.
            change(project);
            ResultData result = new Calculate().resultData;
            Evaluation.StartEvaluation(project, result);
            return PreCheck.StartPreCheck(project, result);
        }

        [Fact]
        public void DefaultProjectPasses()
        {
            Assert.Empty(PreCheckOf(p => { }));
        }

        [Fact]
        public void EachInputFaultGivesItsCode()
        {
            Assert.Equal(new[] { 901 }, PreCheckOf(p => p.designData.weight = 0));
            Assert.Equal(new[] { 902 }, PreCheckOf(p => p.designData.s2 = 0));
            // A zero s1 and a zero s2 give the same code, 902.
            Assert.Equal(new[] { 902 }, PreCheckOf(p => p.designData.s1 = 0));
            Assert.Equal(new[] { 903 }, PreCheckOf(p => p.support.plateHeight = 0));
            Assert.Equal(new[] { 904 }, PreCheckOf(p => p.support.s1 = 300));
        }

        [Fact]
        public void TCaseDoesNotUseS1()
        {
            // In the T case a zero s1 raises no 902, unlike the default case above.
            Assert.Empty(PreCheckOf(p => { p.designData.designCase = DesignCase.TCase; p.designData.s1 = 0; }));
        }
    }
}
