/*
 * Loads the shipped catalogue and checks that each assortment resolves to an anchor listed in its
 * family's anchors, then checks that three header words looked up by key each appear in exactly
 * one of eleven header texts.
 */
using System;
using MU.Data;
using Xunit;

namespace ZALDETIX.Tests
{
    public class ZALDETIXDataTests
    {
        [Fact]
        public void ShippedCatalogueJoinsEveryAssortmentToItsAnchorAndFamily()
        {
            ZALDETIXData data = new ZALDETIXData(Helper.Helper.MUunpackDirectory + "catalogue.json");

            Assert.NotEmpty(data.assortments);
            Assert.All(data.families, f => Assert.NotEmpty(f.anchors));
            foreach (Assortment assortment in data.assortments)
            {
                // Find returns null when nothing matches, so NotNull stops a dangling AnchorID
                // before the family lookup uses it.
                Anchor anchor = data.anchors.Find(x => x.ID == assortment.AnchorID);
                Assert.NotNull(anchor);
                Assert.Contains(anchor, data.families.Find(x => x.ID == anchor.FamilyID).anchors);
            }
        }

        [Fact]
        public void EachClickableColumnWordStandsInItsOwnHeaderOnly()
        {
            // OutputGrid.SelectPdf finds the clicked column by these words in the header texts.
            string[] headers = Array.ConvertAll(new[] { "310", "631", "235", "886", "854", "655", "1214", "144", "654", "581", "315" }, Helper.Helper.getWords);
            foreach (string key in new[] { "655", "631", "310" })
            {
                string word = Helper.Helper.getWords(key);
                // Requiring the word to differ from its key keeps an echoed key from passing the
                // header check.
                Assert.NotEqual(key, word);
                // Single fails on zero or several matches, so a word that is also a substring of
                // another header fails too.
                Assert.Single(headers, x => x.Contains(word));
            }
        }
    }
}
