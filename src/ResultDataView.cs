using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MU.Data;
using ZALDETIX.Project;

namespace ZALDETIX
{
    /// <summary>
    /// One row of the result grids: an assortment with its verdict, utilisation and reasons.
    /// Everything shown is taken at construction, since DoCalc moves the shared family on to
    /// the next anchor afterwards.
    /// </summary>
    public class ResultDataView
    {
        public Family family { get; }
        public Assortment assortment { get; }
        public string assessment { get; }
        public int famId;
        public int aId;
        public int assId;
        public int verdict;
        public double finaltension { get; }
        public decimal anchormaterialmaxtfix { get; }

        /// <summary>
        /// The reasons why the assortment is unsuitable, as one text; empty when it is suitable.
        /// </summary>
        public string reasons { get; }
        public string unsuitableReasons => reasons;

        public ImageSource asspic { get; }
        public ImageSource approvpic { get; }
        public ImageSource longpdf { get; }
        public ImageSource selector { get; set; }

        /// <summary>
        /// An unsuitable or not computed ETAG 020 row.
        /// </summary>
        public ResultDataView(Family family, MUF.Calculate.Calculate calc)
            : this(family, calc.resultData.unsuitableReasonList, calc.resultData.Verdict, calc.resultData.finaltension)
        {
        }

        /// <summary>
        /// An unsuitable ETAG 001 row.
        /// </summary>
        public ResultDataView(Family family, MUF.ACP.Calculate.Calculate calc)
            : this(family, calc.finalData.unsuitableReasonList, calc.finalData.Verdict, calc.finalData.finaltension)
        {
        }

        public ResultDataView(Base project, Family family, MUF.Calculate.Calculate calc, int calcResult, string filepath)
            : this(family, calc.resultData.unsuitableReasonList, calcResult, calc.resultData.finaltension)
        {
        }

        public ResultDataView(Base project, Family family, MUF.ACP.Calculate.Calculate calc, int calcResult, string filepath)
            : this(family, calc.finalData.unsuitableReasonList, calcResult, calc.finalData.finaltension)
        {
        }

        private ResultDataView(Family family, List<string> unsuitableReasonList, int verdict, double finaltension)
        {
            this.family = family;
            assortment = family.Anchor.Assortment;
            assessment = family.Assessment;
            famId = family.ID;
            aId = family.Anchor.ID;
            assId = assortment.ID;
            anchormaterialmaxtfix = assortment.Tfixmax;
            reasons = string.Concat(unsuitableReasonList);
            this.verdict = verdict;
            this.finaltension = finaltension;
            if (family.ImgID > 0)
            {
                try
                {
                    asspic = new BitmapImage(new Uri(Helper.Helper.MUunpackDirectory + "\\" + family.ImgID.ToString()));
                }
                catch (Exception) { }
            }
        }
    }
}
