// Stand-in for the outside ETAG 020 calculation engine MUF.Calculate. The engine itself is not
// rebuilt: its data classes hold what ZALDETIX fills in, and StartCalc computes a plain verdict
// from the anchors' design tension and the resistance values filled in.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MUF.Calculate
{
    public class Calculate
    {
        public ResultData resultData = new ResultData();
        public AnchorData anchorData = new AnchorData();
        public CalcProjectData projectData = new CalcProjectData();

        /// <summary>
        /// Checks every anchor of the first support against the design resistance: concrete given
        /// by class takes the smaller of steel and pull-out resistance, a table material its bulk
        /// strength. Returns the verdict (1 approved, 0 rejected), or 2 when there is no positive
        /// resistance to check against.
        /// </summary>
        public int StartCalc(string caller)
        {
            CalcFixingPoints support = resultData.frames[0].beams[0].support[0];
            double resistance;
            if (projectData.material.materialID < 0)
            {
                double steel = anchorData.nrks / anchorData.tensGammaMs;
                double pullout = anchorData.nrkp / anchorData.tensGammaMc;
                foreach (CalcAnchor anchor in support.anchors)
                {
                    anchor.betansteel = anchor.n / 1000 / steel;
                    anchor.betanpullout = anchor.n / 1000 / pullout;
                }
                resistance = Math.Min(steel, pullout);
            }
            else
            {
                anchorData.gammamaterial = anchorData.gammaMs;
                resistance = anchorData.anchorBulk_Strenght.frk / anchorData.gammaMs;
            }
            if (!(resistance > 0))
            {
                return 2;
            }

            support.frd = resistance;
            support.betamultipleuse = support.tension / resultData.frames[0].beams[0].n3;
            resultData.finaltension = support.anchors.Max(x => x.n / 1000 / resistance);
            resultData.Verdict = resultData.finaltension <= 1 ? 1 : 0;
            return resultData.Verdict;
        }
    }

    public class ResultData
    {
        public List<CalcFrame> frames = new List<CalcFrame>();
        public int winningFixingPoint;
        public List<string> unsuitableReasonList = new List<string>();
        public double alphaRed;
        public double finaltension;
        public int Verdict;
    }

    public class CalcFrame
    {
        private readonly int column;
        private readonly int zone;
        private readonly bool hasLeverArm;
        public List<CalcBeam> beams = new List<CalcBeam>();
        public double cxn;
        public double cxp;
        public double cyn;
        public double cyp;

        public CalcFrame(int column, int zone, bool hasLeverArm)
        {
            this.column = column;
            this.zone = zone;
            this.hasLeverArm = hasLeverArm;
        }

        /// <summary>
        /// A deep copy: beams, supports and anchors are copied, so the copy's calculation never
        /// reaches the original.
        /// </summary>
        public CalcFrame(CalcFrame frame) : this(frame.column, frame.zone, frame.hasLeverArm)
        {
            cxn = frame.cxn;
            cxp = frame.cxp;
            cyn = frame.cyn;
            cyp = frame.cyp;
            beams = frame.beams.Select(x => x.Copy()).ToList();
        }

        public int GetColumnNumber()
        {
            return column;
        }

        public int GetZoneNumber()
        {
            return zone;
        }
    }

    public class CalcBeam
    {
        private readonly int id;
        public List<CalcFixingPoints> support = new List<CalcFixingPoints>();
        public double n3;

        public CalcBeam(int id)
        {
            this.id = id;
        }

        internal CalcBeam Copy()
        {
            CalcBeam beam = (CalcBeam)MemberwiseClone();
            beam.support = support.Select(x => x.Copy()).ToList();
            return beam;
        }
    }

    /// <summary>
    /// A support (fixing point) with its plate and anchors.
    /// </summary>
    public class CalcFixingPoints
    {
        private readonly double x;
        private readonly double y;
        private readonly double width;
        private readonly double height;
        public List<CalcAnchor> anchors = new List<CalcAnchor>();
        public double tension;
        public double loadsArea;
        public double cxn;
        public double cxp;
        public double cyn;
        public double cyp;
        public double betamultipleuse;
        public double frd;
        public ConcreteConeFailure concreteConeFailure = new ConcreteConeFailure();
        public NoConcreteBaseMaterial noConcreteBaseMaterial = new NoConcreteBaseMaterial();

        public CalcFixingPoints(double x, double y, double width, double height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        internal CalcFixingPoints Copy()
        {
            CalcFixingPoints support = (CalcFixingPoints)MemberwiseClone();
            support.anchors = anchors.Select(a => a.Copy<CalcAnchor>()).ToList();
            support.concreteConeFailure = new ConcreteConeFailure { anchorGroups = concreteConeFailure.anchorGroups.Select(g => g.Copy<ConeGroup>()).ToList() };
            support.noConcreteBaseMaterial = new NoConcreteBaseMaterial { anchorGroups = noConcreteBaseMaterial.anchorGroups.Select(g => g.Copy<NoConcreteGroup>()).ToList() };
            return support;
        }
    }

    /// <summary>
    /// A class of plain values, copied member by member.
    /// </summary>
    public abstract class CalcValues
    {
        internal T Copy<T>() where T : CalcValues
        {
            return (T)MemberwiseClone();
        }
    }

    public class ConcreteConeFailure
    {
        public List<ConeGroup> anchorGroups = new List<ConeGroup>();
    }

    public class ConeGroup : CalcValues
    {
        public double betanccone;
        public double psiedge;
        public double nrkcc;
    }

    public class NoConcreteBaseMaterial
    {
        public List<NoConcreteGroup> anchorGroups = new List<NoConcreteGroup>();
    }

    public class NoConcreteGroup : CalcValues
    {
        public double betanoconcrete;
    }

    public class CalcAnchor : CalcValues
    {
        private readonly double x;
        private readonly double y;
        public double n;
        public double betansteel;
        public double betanpullout;

        public CalcAnchor(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public double getX()
        {
            return x;
        }

        public double getY()
        {
            return y;
        }
    }

    public class AnchorData
    {
        public AssortmentData assortment;
        public AnchorBaseMaterialData anchorBaseMaterial;
        public AnchorBulk_StrenghtData anchorBulk_Strenght;
        public List<MU.Data.Temperature> temps = new List<MU.Data.Temperature>();
        public string assessment;
        public int familyId;
        public bool C1215;
        public bool C1620;
        public bool C2025;
        public double tensGammaMc;
        public double ccrn;
        public double smin;
        public double cmin;
        public double hmin;
        public double shearGammaMs;
        public double gammaMc;
        public double nrkp;
        public double tensGammaMs;
        public double nrks;
        public double vrks;
        public double mrks;
        public double dnom;
        public double hnom;
        public double gammaMs;
        public double tfix;
        public double tfixmin;
        public double tfixmax;
        public double D;
        public double dv;
        public double fck;
        public double fckcube;
        public double gammamaterial;
    }

    public class AssortmentData
    {
        public int id;
        public double tfixmin;
        public double tfixmax;

        /// <summary>
        /// Takes the family's current assortment (family.Anchor.Assortment).
        /// </summary>
        public AssortmentData(MU.Data.Family family)
        {
            id = family.Anchor.Assortment.ID;
            tfixmin = Decimal.ToDouble(family.Anchor.Assortment.Tfixmin);
            tfixmax = Decimal.ToDouble(family.Anchor.Assortment.Tfixmax);
        }
    }

    public class AnchorBaseMaterialData
    {
        public int anchorID;
        public int materialID;
        public double hmin;
        public double cmin;
        public double gsmin1;
        public double gsmin2;
        public double smin1;
        public double smin2;
    }

    public class AnchorBulk_StrenghtData
    {
        public double frk;

        public AnchorBulk_StrenghtData(MU.Data.AnchorBulk_Strenght bulkStrenght)
        {
            frk = Decimal.ToDouble(bulkStrenght.F0Rk);
        }
    }

    public class CalcColumn
    {
        public List<CalcZone> zoneList = new List<CalcZone>();
    }

    public class CalcZone
    {
        public double supportSpacing;
        public double supportDmortar;
        public bool supportLeverArm;
        public double supportTfix;
    }

    /// <summary>
    /// The project data a calculation works on; both engines use it.
    /// </summary>
    public class CalcProjectData
    {
        public CalcSafetyFactors safetyFactors = new CalcSafetyFactors();
        public CalcMaterial material = new CalcMaterial();
        public List<CalcColumn> columnList = new List<CalcColumn>();
    }

    public class CalcSafetyFactors
    {
        public double gammaG;
        public double gammaQ;
    }

    public class CalcMaterial
    {
        public string jointsType;
        public bool jointsVisibility;
        public int materialID;
        public double Thickness;
    }
}
