using System.Collections.Generic;
using MU.Data;
using ZALDETIX.Project;

namespace ZALDETIX.Pdf
{
    /// <summary>
    /// The long report of one result: serialised to JSON, it is what PdfEngine.exe renders.
    /// </summary>
    public class Pdf
    {
        public Base project;
        public bool order;
        public int verdict;
        public double finaltension;
        public List<string> unsuitableReasons;
        public string verdictText;
        public PdfAnchorData anchorData = new PdfAnchorData();
        public PdfInfo pdfInfo = new PdfInfo();

        /// <summary>
        /// The report's labels, each under the JSON path of the value it names.
        /// </summary>
        public Dictionary<string, string> translations = new Dictionary<string, string>();

        /// <summary>
        /// Takes the result from this engine's resultData; the other overload reads finalData
        /// instead.
        /// </summary>
        public Pdf(Base project, MUF.Calculate.Calculate calc, bool order)
            : this(project, order, calc.resultData.Verdict, calc.resultData.finaltension, calc.resultData.unsuitableReasonList)
        {
        }

        public Pdf(Base project, MUF.ACP.Calculate.Calculate calc, bool order)
            : this(project, order, calc.finalData.Verdict, calc.finalData.finaltension, calc.finalData.unsuitableReasonList)
        {
        }

        private Pdf(Base project, bool order, int verdict, double finaltension, List<string> unsuitableReasons)
        {
            this.project = project;
            this.order = order;
            this.verdict = verdict;
            this.finaltension = finaltension;
            // The engine's own list is kept, not a copy, so reasons added to it later still reach
            // the report.
            this.unsuitableReasons = unsuitableReasons;
            // Only the resources path is set here; the other PdfInfo fields stay null until the
            // caller fills them.
            pdfInfo.resourcesPath = Helper.Helper.MUunpackDirectory;
        }

        public void SetTranslationsInPdf()
        {
            // Only verdict 1 gives "912"; 0, 2 and any other value give "913".
            verdictText = Helper.Helper.getWords(verdict == 1 ? "912" : "913");
            // Each key is the JSON path of a member of this object, with the word ID second.
            // Renaming a member means renaming its key, or the label no longer sits under its
            // value.
            string[][] labels =
            {
                new[] { "anchorData.familyName", "922" },
                new[] { "anchorData.familyType", "235" },
                new[] { "anchorData.assessment", "886" },
                new[] { "anchorData.assortmentName", "854" },
                new[] { "anchorData.tfixmin", "920" },
                new[] { "anchorData.tfixmax", "921" },
                new[] { "anchorData.d0", "924" },
                new[] { "anchorData.dnom", "925" },
                new[] { "anchorData.df", "926" },
                new[] { "project.designData.edgeXn", "927" },
                new[] { "project.designData.edgeXp", "928" },
                new[] { "project.designData.edgeYn", "929" },
                new[] { "project.designData.edgeYp", "930" },
                new[] { "project.designData.s1", "931" },
                new[] { "project.designData.s2", "932" },
                new[] { "project.designData.weight", "933" },
                new[] { "project.designData.H", "934" },
                new[] { "project.material.concreteClass", "935" },
                new[] { "verdictText", "911" },
                new[] { "finaltension", "144" },
                new[] { "pdfInfo.companyName", "936" },
                new[] { "pdfInfo.programVersion", "937" },
                new[] { "pdfInfo.datafileVersion", "938" },
            };
            // Assigning by index instead of Add lets the method run again without a duplicate-key
            // exception. A second run also rewrites verdictText from the current verdict.
            foreach (string[] label in labels)
            {
                translations[label[0]] = Helper.Helper.getWords(label[1]);
            }
        }
    }

    /// <summary>
    /// The anchor's catalogue data shown in the report.
    /// </summary>
    public class PdfAnchorData
    {
        public string familyName;
        public string familyType;
        public string assessment;
        public string assortmentName;
        public double tfixmin;
        public double tfixmax;
        public double d0;
        public double dnom;
        public double df;

        /// <summary>
        /// ETAG 020: the sizes come from the anchor.
        /// </summary>
        public void PopulateAnchorStaticData(Family family, Assortment assortment, Anchor anchor)
        {
            // The shared fields are set by the d0 overload. Only this overload fills dnom and df,
            // which stay at their default 0 on the ETAG 001 path.
            PopulateAnchorStaticData(family, assortment, (double)anchor.D0);
            dnom = (double)anchor.Dnom;
            df = (double)anchor.Df;
        }

        /// <summary>
        /// ETAG 001: only the drill hole diameter d0 is given.
        /// </summary>
        public void PopulateAnchorStaticData(Family family, Assortment assortment, double d0)
        {
            familyName = family.Anchorname;
            familyType = family.TypeName;
            assessment = family.Assessment;
            assortmentName = assortment.Name;
            tfixmin = (double)assortment.Tfixmin;
            tfixmax = (double)assortment.Tfixmax;
            this.d0 = d0;
        }
    }

    public class PdfInfo
    {
        public string resourcesPath;
        public string fileName;
        public string companyName;
        public string programVersion;
        public string datafileVersion;
        public string reportType;
    }
}
