// Stand-in for the outside ETAG 001 calculation engine MUF.ACP.Calculate. The engine itself is
// not rebuilt: the class holds what ZALDETIX fills in, and StartCalc computes a plain verdict
// from the anchors' design tension and the resistance values filled in.
using System;
using System.Collections.Generic;
using System.Linq;
using MUF.Calculate;

namespace MUF.ACP.Calculate
{
    public class Calculate
    {
        public List<CalcFrame> framesList = new List<CalcFrame>();
        public CalcProjectData projectData = new CalcProjectData();
        public AcpProject localAcpProject = new AcpProject();
        public List<MU.Data.Temperature> temps = new List<MU.Data.Temperature>();
        public FinalData finalData = new FinalData();
        public AnchorBaseMaterialData anchorBaseMaterial;
        public AnchorBulk_StrenghtData anchorBulk_Strenght;

        public string anchorType;
        public int assortmentID;
        public bool C1215;
        public bool C1620;
        public bool C2025;
        public bool methodB;
        public bool methodC;
        public bool suitableForFire;
        public bool materialSuitableForFire;
        public double Diviation;
        public double bfck, bfckcube, fck, fckcube;
        public double psic, psic3037, psic3037c, psic4050, psic4050c, psic5060, psic5060c;
        public double vrks, nrks, nrkp, ncrkp, n0rksp, m0rks, tRk;
        public double gammanrks, gammanrkp, gammanrkc, gammavrks, gammavrkc, gammavrkcp, gammacrsp, gammam0rks, gammafrk;
        public double k3, scrn, ccrn, scrsp, ccrsp, lf;
        public double cccr, ccr, scr, sccr, scmin, smin, ccmin, cmin, hmin;
        public double cb_cmag, cb_smag;
        public double frk, fcrk;
        public double heff, nutheight, dnom, d, df, h1, d0, tfix, tfixmin, tfixmax;
        public double gammaMfi, gammainst, frkfi, m0rksfi, nrksfi, nrkpfi, vrksfi, tRkfi;
        public double e1, a3;

        /// <summary>
        /// Checks every anchor of the first support against the design resistance: method A on
        /// concrete given by class takes the smaller of steel and pull-out resistance, methods B
        /// and C and every table material frk / gammafrk. Returns the verdict (1 approved, 0
        /// rejected); without a positive resistance the verdict is 0.
        /// </summary>
        public int StartCalc(string caller, bool prestressed)
        {
            double resistance;
            if (!methodB && !methodC && projectData.material.materialID < 0)
            {
                resistance = Math.Min(nrks / gammanrks, nrkp / gammanrkp);
            }
            else
            {
                resistance = frk / gammafrk;
            }
            finalData.Verdict = 0;
            if (resistance > 0)
            {
                finalData.finaltension = framesList[0].beams[0].support[0].anchors.Max(x => x.n / 1000 / resistance);
                finalData.Verdict = finalData.finaltension <= 1 ? 1 : 0;
            }
            return finalData.Verdict;
        }
    }

    public class AcpProject
    {
        public AcpFire Fire = new AcpFire();
        public AcpConcrete Concrete = new AcpConcrete();
    }

    public class AcpFire
    {
        public bool enabled;
        public int duration;
        public int nSideExposed;
    }

    public class AcpConcrete
    {
        public string Quality;
        public bool Cracked;
    }

    public class FinalData
    {
        public List<string> unsuitableReasonList = new List<string>();
        public int Verdict;
        public double finaltension;
        public int winningAnchorIndex;
        public int frameIndex;
        public int beamIndex;
        public int supportIndex;
        public MethodBVerifications methodBVerifications = new MethodBVerifications();
        public MethodCVerifications methodCVerifications = new MethodCVerifications();
        public ShearLeverSteelFailure shearLeverSteelFailure = new ShearLeverSteelFailure();
    }

    public class MethodBVerifications
    {
        public List<double> vrksla = new List<double>();
        public List<ConcreteConeFailureGroup> concreteConeFailureGroup = new List<ConcreteConeFailureGroup>();
    }

    public class ConcreteConeFailureGroup
    {
        public int anchorId;
        public TensConFailVal TensConFailVal = new TensConFailVal();
    }

    public class TensConFailVal
    {
        public double f0rd, frd, acn, psisn, psiren, a0cn;
    }

    public class MethodCVerifications
    {
        public List<double> vrksla = new List<double>();
        public double frd;
    }

    public class ShearLeverSteelFailure
    {
        public double alpham;
        public double m0rks;
    }
}
