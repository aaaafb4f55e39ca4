/*
 * Builds a Pdf report from a project, a filled-in Calculate result and anchor data, then adds the
 * translations and serialises the report with Json.NET. It then looks for project inputs, the
 * verdict, the anchor names and translated labels in the JSON text. The expected labels come from
 * Helper.getWords, so the test does not fix their wording.
 */
using MU.Data;
using Newtonsoft.Json;
using Xunit;
using ZALDETIX.Project;

namespace ZALDETIX.Tests
{
    public class PdfTests
    {
        [Fact]
        public void ReportJsonHoldsProjectOutcomeAnchorAndLabels()
        {
            Base project = new Base();
            project.designData.edgeXn = 123;
            MUF.Calculate.Calculate calc = new MUF.Calculate.Calculate();
            calc.resultData.Verdict = 1;
            calc.resultData.finaltension = 0.25;
            Family family = new Family { Anchorname = "Test family", TypeName = "Plastic", Assessment = "ETAG 020" };
            Assortment assortment = new Assortment { Name = "Test anchor 8 x 80", Tfixmax = 30 };
            Anchor anchor = new Anchor { D0 = 8, Dnom = 8, Df = 10 };

            ZALDETIX.Pdf.Pdf pdf = new ZALDETIX.Pdf.Pdf(project, calc, false);
            pdf.anchorData.PopulateAnchorStaticData(family, assortment, anchor);
            pdf.SetTranslationsInPdf();
            string json = JsonConvert.SerializeObject(pdf);

            // Json.NET writes a double with a trailing .0, so edgeXn holds 123 as a floating
            // value.
            Assert.Contains("\"edgeXn\":123.0", json);
            Assert.Contains("\"verdict\":1", json);
            Assert.Contains("\"finaltension\":0.25", json);
            Assert.Contains("\"familyName\":\"Test family\"", json);
            Assert.Contains("\"assortmentName\":\"Test anchor 8 x 80\"", json);
            Assert.Contains("\"verdictText\":\"" + Helper.Helper.getWords("912") + "\"", json);
            Assert.Contains("\"project.designData.edgeXn\":\"" + Helper.Helper.getWords("927") + "\"", json);
        }
    }
}
