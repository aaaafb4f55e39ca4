using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZALDETIX.Project
{
    public enum DesignCase { SCase, LCase, TCase, WP }

    public enum AnchoragePoints { Three, Four }

    /// <summary>
    /// Evaluation names the supports Angular, Superposto and Square; ValidateAnchor names the same
    /// supports Plate, Wall and Wallpillar.
    /// </summary>
    public enum SupportType { Angular, Superposto, Square, Plate = Angular, Wall = Superposto, Wallpillar = Square }

    /// <summary>
    /// DoCalc names concrete Concrete, ValidateAnchor names it BASIS.
    /// </summary>
    public enum Category { Concrete, BASIS = Concrete }

    /// <summary>
    /// One project: the panel and its support, the base material, the safety factors and the
    /// catalogue filter.
    /// </summary>
    public class Base
    {
        public Filter Filter = new Filter();
        public Support support = new Support();
        public DesignData designData = new DesignData();
        public SafetyFactors safetyFactors = new SafetyFactors();
        public MaxDesignTensionValue maxDesignTensionValue = new MaxDesignTensionValue();
        public Material material = new Material();
        public Fire Fire = new Fire();

        /// <summary>
        /// A complete project: a 1200 x 800 mm panel field in the S case on four anchorage points,
        /// held by a square support with four anchors on C20/25 concrete.
        /// </summary>
        public Base()
        {
            designData.designCase = DesignCase.SCase;
            designData.anchoragePoints = AnchoragePoints.Four;
            designData.edgeXn = designData.edgeXp = designData.edgeYn = designData.edgeYp = 300;
            designData.s1 = 1200;
            designData.s2 = 800;
            designData.weight = 0.5;
            designData.H = 200;
            support.type = SupportType.Square;
            support.s1 = support.s2 = 100;
            support.plateWidth = support.plateHeight = 200;
            support.tfix = 10;
            support.dmortar = 10;
            safetyFactors.gammaG = 1.35;
            safetyFactors.gammaQ = 1.5;
            maxDesignTensionValue.n3_3 = 3.0;
            maxDesignTensionValue.n3_over = 4.5;
            material.concreteClass = "C20/25";
            material.category = Category.Concrete;
            material.ID = -1;
            material.joints_type = "";
            material.longTermTemp = 24;
            material.shortTermTemp = 40;
            Fire.duration = 30;
            Fire.nSideExposed = 1;
        }

        /// <summary>
        /// A copy of project whose members can change without touching project.
        /// </summary>
        public Base(Base project)
        {
            JsonConvert.PopulateObject(JsonConvert.SerializeObject(project), this);
        }
    }

    public class Filter
    {
        public bool Active;
        public int Util;
        public List<string> Size = new List<string>();
        public List<string> Steel = new List<string>();
        public List<string> Type = new List<string>();
        public List<string> FamilyID = new List<string>();
    }

    /// <summary>
    /// The support (fixing point) of the panel: its plate, the spacing of its anchors and the lever
    /// arm of its fixture.
    /// </summary>
    public class Support
    {
        public SupportType type;
        public bool hasLeverArm;
        public double plateWidth;
        public double plateHeight;
        public double s1;
        public double s2;
        public double tfix;
        public double dmortar;
    }

    /// <summary>
    /// The panel field: edge distances, spacings of the supports, weight and thickness H of the
    /// base material.
    /// </summary>
    public class DesignData
    {
        public DesignCase designCase;
        public AnchoragePoints anchoragePoints;
        public double edgeXn;
        public double edgeXp;
        public double edgeYn;
        public double edgeYp;
        public double s1;
        public double s2;
        public double weight;
        public double H;
    }

    public class SafetyFactors
    {
        public double gammaG;
        public double gammaQ;
    }

    /// <summary>
    /// The largest design tension on a fixing point for multiple use, with three and with more
    /// anchorage points.
    /// </summary>
    public class MaxDesignTensionValue
    {
        public double n3_3;
        public double n3_over;
    }

    /// <summary>
    /// The base material: concrete given by class (ID below 0) or a material of the catalogue's
    /// table (ID 0 or more).
    /// </summary>
    public class Material
    {
        public string concreteClass;
        public Category category;
        public int ID;
        public int classID;
        public string joints_type;
        public bool jointsVisibility;
        public double longTermTemp;
        public double shortTermTemp;
    }

    public class Fire
    {
        public bool enabled;
        public int duration;
        public int nSideExposed;
    }
}
