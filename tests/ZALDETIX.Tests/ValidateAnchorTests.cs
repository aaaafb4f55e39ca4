/*
 * Calls ValidateAnchor.StartValidateAnchor for an ETAG 020 anchor and for an ETAG 001 anchor. Each
 * starts from an anchor that passes the default project, and one value is changed at a time to
 * check that exactly the expected codes come back. Both helpers run Evaluation first and hand its
 * result on: ETAG 020 gets the ResultData, and ETAG 001 gets a copy of its first frame in
 * framesList.
 */
using System;
using System.Collections.Generic;
using MU.Data;
using MUF.Calculate;
using Xunit;
using ZALDETIX.Project;

// Evaluation and ValidateAnchor keep their state in static fields.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALDETIX.Tests
{
    public class ValidateAnchorTests
    {
        /// <summary>
        /// Validates, as DoCalc does, an ETAG 020 anchor approved for C20/25 that meets every rule
        /// of the default project, after the given changes.
        /// </summary>
        private static List<int> Validate020(Action<AnchorData> change, Action<Base> changeProject = null)
        {
            Base project = new Base();
            // Project changes come before Evaluation, so the placed support reflects them.
            changeProject?.Invoke(project);
            MUF.Calculate.Calculate calc = new MUF.Calculate.Calculate();
            Evaluation.StartEvaluation(project, calc.resultData);
            Family family = new Family { Anchor = new Anchor { Assortment = new Assortment { ID = 1, Tfixmin = 0, Tfixmax = 30 } } };
            AnchorData anchor = new AnchorData { C2025 = true, smin = 60, cmin = 100, ccrn = 100, hmin = 100, nrkp = 1.5, assortment = new AssortmentData(family) };
            change(anchor);
            return ValidateAnchor.StartValidateAnchor(project, anchor, calc.resultData, "ETAG 020");
        }

        /// <summary>
        /// The same for an ETAG 001 mechanical anchor of design method A.
        /// </summary>
        private static List<int> Validate001(Action<MUF.ACP.Calculate.Calculate> change, Action<Base> changeProject = null, string realConcreteClass = "C20/25")
        {
            Base project = new Base();
            changeProject?.Invoke(project);
            MUF.Calculate.Calculate evaluated = new MUF.Calculate.Calculate();
            Evaluation.StartEvaluation(project, evaluated.resultData);
            MUF.ACP.Calculate.Calculate calc = new MUF.ACP.Calculate.Calculate { C2025 = true, anchorType = "Mechanical", smin = 50, cmin = 60, ccrn = 75, hmin = 100, tfixmin = 0, tfixmax = 30, nrkp = 6 };
            calc.framesList.Add(new CalcFrame(evaluated.resultData.frames[0]));
            change(calc);
            // realConcreteClass is passed as text next to the approval flags, so a test can set
            // the project's class apart from the classes the anchor is approved for.
            return ValidateAnchor.StartValidateAnchor(project, calc, "ETAG 001", realConcreteClass);
        }

        [Fact]
        public void Etag020AnchorMeetingEveryRuleIsSuitableUntilItsFixtureIsTooThick()
        {
            Assert.Empty(Validate020(a => { }));
            // Raising support.tfix to 25 already gives 627 against the assortment's tfixmax of 30.
            Assert.Equal(new[] { 627 }, Validate020(a => { }, p => p.support.tfix = 25));
        }

        [Fact]
        public void Etag020EachRuleGivesItsCode()
        {
            Assert.Equal(new[] { 824 }, Validate020(a => a.smin = 150));
            Assert.Equal(new[] { 825 }, Validate020(a => a.cmin = 300));
            Assert.Equal(new[] { 826 }, Validate020(a => a.ccrn = 400));
            Assert.Equal(new[] { 828 }, Validate020(a => a.hmin = 250));
            Assert.Equal(new[] { 626 }, Validate020(a => a.assortment.tfixmin = 25));
            // A negative nrkp and a zero nrkp give different codes, 868 and 869.
            Assert.Equal(new[] { 868 }, Validate020(a => a.nrkp = -1));
            Assert.Equal(new[] { 869 }, Validate020(a => a.nrkp = 0));
        }

        [Fact]
        public void Etag020UnapprovedBaseMaterialSkipsTheOtherRules()
        {
            // With the approval flag off, the too-large smin that alone gives 824 adds no code:
            // only 823 comes back.
            Assert.Equal(new[] { 823 }, Validate020(a => { a.C2025 = false; a.smin = 150; }));
            // A table material with no base-material row is rejected with the same 823.
            Assert.Equal(new[] { 823 }, Validate020(a => a.anchorBaseMaterial = null, p => p.material.ID = 1));
            Assert.Equal(new[] { 613 }, Validate020(a => { }, p => p.Fire.enabled = true));
        }

        [Fact]
        public void Etag001ConcreteClassAndFire()
        {
            Assert.Empty(Validate001(c => { }));
            Assert.Equal(new[] { 823 }, Validate001(c => c.C1620 = true, null, "C16/20"));
            Assert.Equal(new[] { 613 }, Validate001(c => { }, p => p.Fire.enabled = true));
            // Fire gives 613 even when the ETAG 001 anchor has suitableForFire set.
            Assert.Equal(new[] { 613 }, Validate001(c => c.suitableForFire = true, p => p.Fire.enabled = true));
        }

        [Fact]
        public void Etag001TemperatureCodesOnlyForChemicalAnchors()
        {
            Assert.Empty(Validate001(c => c.nrkp = 0));
            // A zero nrkp passes for a Mechanical anchor and gives 869 only once anchorType is
            // Chemical.
            Assert.Equal(new[] { 869 }, Validate001(c => { c.nrkp = 0; c.anchorType = "Chemical"; }));
        }

        [Fact]
        public void Etag001MethodCNeedsTheSubstrateAtLeastScr()
        {
            Assert.Empty(Validate001(c => { c.methodC = true; c.scr = 100; }));
            // scr 100 passes and 150 gives 881, so the limit taken from the evaluated project is
            // at least 100 and below 150.
            Assert.Equal(new[] { 881 }, Validate001(c => { c.methodC = true; c.scr = 150; }));
        }

        [Fact]
        public void Etag001TableMaterialSpacingAgainstBaseMaterialRow()
        {
            Action<Base> tableMaterial = p => p.material.ID = 1;
            // gsmin1 and gsmin2 are checked separately: 1100 and 700 pass, and raising either one,
            // to 1200 or to 800, gives 826.
            Assert.Empty(Validate001(c => c.anchorBaseMaterial = new AnchorBaseMaterialData { cmin = 100, gsmin1 = 1100, gsmin2 = 700 }, tableMaterial));
            Assert.Equal(new[] { 826 }, Validate001(c => c.anchorBaseMaterial = new AnchorBaseMaterialData { cmin = 100, gsmin1 = 1100, gsmin2 = 800 }, tableMaterial));
            Assert.Equal(new[] { 826 }, Validate001(c => c.anchorBaseMaterial = new AnchorBaseMaterialData { cmin = 100, gsmin1 = 1200, gsmin2 = 700 }, tableMaterial));
            // A table material may have ID 0.
            Assert.Empty(Validate001(c => c.anchorBaseMaterial = new AnchorBaseMaterialData { cmin = 100, gsmin1 = 1100, gsmin2 = 700 }, p => p.material.ID = 0));
        }
    }
}
