// Replacement for the outside library MU.Data: the record types of the manufacturer's catalogue
// (datafile), as plain data. Only the members that ZALDETIX reads are declared.
using System.Collections.Generic;

namespace MU.Data
{
    /// <summary>
    /// A loaded catalogue: its families, each with its anchors.
    /// </summary>
    public class Datafile
    {
        public List<Family> families { get; set; } = new List<Family>();
    }

    public class Family
    {
        public int ID { get; set; }
        public string Anchorname { get; set; }
        public string Type { get; set; }
        public string TypeName { get; set; }
        public int ImgID { get; set; }
        public int Sort { get; set; }
        public string Steel { get; set; }
        public string Assessment { get; set; }
        public string AnchorType { get; set; }
        public string DesignMethods { get; set; }
        public bool C1215 { get; set; }
        public bool C1620 { get; set; }
        public bool C2025 { get; set; }
        public bool Fire_Approval { get; set; }
        public int InstallationID { get; set; }
        public bool YesNo { get; set; }
        public int PdfApprovalID { get; set; }
        public int PdfID { get; set; }

        /// <summary>
        /// The family's anchors, filled from the catalogue's anchor list.
        /// </summary>
        public List<Anchor> anchors { get; set; } = new List<Anchor>();

        /// <summary>
        /// The anchor being checked at the moment.
        /// </summary>
        public Anchor Anchor { get; set; }
    }

    public class Anchor
    {
        public int ID { get; set; }
        public int FamilyID { get; set; }
        public int Sort { get; set; }

        /// <summary>
        /// The assortment being checked at the moment.
        /// </summary>
        public Assortment Assortment { get; set; }

        public decimal Df { get; set; }
        public decimal Dnom { get; set; }
        public decimal D { get; set; }
        public decimal D0 { get; set; }
        public decimal Dv { get; set; }
        public decimal Hnom { get; set; }
        public decimal Hef { get; set; }
        public decimal NutHeight { get; set; }
        public decimal H0 { get; set; }
        public decimal GammaMs { get; set; }
        public decimal MRks { get; set; }
        public string N0rksp { get; set; }
        public bool C2025FireApproved { get; set; }

        // ETAG 020
        public decimal C1215GammaMc { get; set; }
        public decimal CcrN_C1215 { get; set; }
        public decimal SminC1215 { get; set; }
        public decimal Cmin { get; set; }
        public decimal HminC1215 { get; set; }
        public decimal C1620GammaMc { get; set; }
        public decimal CcrN_C1620 { get; set; }
        public decimal SminC1620 { get; set; }
        public decimal CminC1620 { get; set; }
        public decimal HminC1620 { get; set; }
        public decimal ShearGammaMs { get; set; }
        public decimal GammaMc { get; set; }
        public decimal TensGammaMs { get; set; }
        public decimal TensNrks { get; set; }
        public decimal ShearVrks { get; set; }
        public decimal C1215T1 { get; set; }
        public decimal C1215T2 { get; set; }
        public decimal C1215T3 { get; set; }
        public decimal C1215T4 { get; set; }
        public decimal C1215T5 { get; set; }
        public decimal C1620T1 { get; set; }
        public decimal C1620T2 { get; set; }
        public decimal C1620T3 { get; set; }
        public decimal C1620T4 { get; set; }
        public decimal C1620T5 { get; set; }

        // ETAG 001, design method A
        public decimal AVrks { get; set; }
        public decimal AGammanrks { get; set; }
        public decimal AGammanrkp { get; set; }
        public decimal AGammanrkc { get; set; }
        public decimal AGammavrks { get; set; }
        public decimal AGammavrkc { get; set; }
        public decimal AGammavrkcp { get; set; }
        public decimal AGammacrsp { get; set; }
        public decimal ANrks { get; set; }
        public decimal ANrkp { get; set; }
        public decimal AK { get; set; }
        public decimal AScrn { get; set; }
        public decimal ACcrn { get; set; }
        public decimal AScrsp { get; set; }
        public decimal ACcrsp { get; set; }
        public decimal Alf { get; set; }
        public decimal AC3037 { get; set; }
        public decimal AC4050 { get; set; }
        public decimal AC5060 { get; set; }
        public decimal ACmag { get; set; }
        public decimal ASmag { get; set; }
        public decimal ASmin { get; set; }
        public decimal ACmin { get; set; }
        public decimal Hmin { get; set; }

        // ETAG 001, design methods B and C
        public decimal CB_Ccr { get; set; }
        public decimal CB_Scr { get; set; }
        public decimal CB_Cmag { get; set; }
        public decimal CB_Smag { get; set; }
        public decimal BCSmin { get; set; }
        public decimal BCCmin { get; set; }
        public decimal BCHmin { get; set; }
        public decimal BC_GammaMc { get; set; }
        public decimal BC_F0Rk_C1215 { get; set; }
        public decimal BC_C1215_F0RkT1 { get; set; }
        public decimal BC_C1620_Smin { get; set; }
        public decimal BC_C1620_Cmin { get; set; }
        public decimal BC_C1620_Hmin { get; set; }
        public decimal BC_C1620_GammaMc { get; set; }
        public decimal BC_F0Rk_C1620 { get; set; }
        public decimal BC_C1620_F0RkT1 { get; set; }

        // ETAG 001, fire
        public double methodA_Smin { get; set; }
        public double methodA_GammaMfi { get; set; }
        public double methodA_Gammainst { get; set; }
        public double methodA_NrksfiR30 { get; set; }
        public double methodA_NrksfiR60 { get; set; }
        public double methodA_NrksfiR90 { get; set; }
        public double methodA_NrksfiR120 { get; set; }
        public double methodA_NrkpfiR30 { get; set; }
        public double methodA_NrkpfiR60 { get; set; }
        public double methodA_NrkpfiR90 { get; set; }
        public double methodA_NrkpfiR120 { get; set; }
        public double methodA_VrksfiR30 { get; set; }
        public double methodA_VrksfiR60 { get; set; }
        public double methodA_VrksfiR90 { get; set; }
        public double methodA_VrksfiR120 { get; set; }
        public double methodBC_Ccrfi { get; set; }
        public double methodBC_Scrfi { get; set; }
        public double methodBC_Smin { get; set; }
        public double methodBC_GammaMfi { get; set; }
        public double methodBC_Gammainst { get; set; }
        public double methodBC_FRkfiR30 { get; set; }
        public double methodBC_FRkfiR60 { get; set; }
        public double methodBC_FRkfiR90 { get; set; }
        public double methodBC_FRkfiR120 { get; set; }
        public double M0rksfiR30 { get; set; }
        public double M0rksfiR60 { get; set; }
        public double M0rksfiR90 { get; set; }
        public double M0rksfiR120 { get; set; }
    }

    public class Assortment
    {
        public int ID { get; set; }
        public int AnchorID { get; set; }
        public string Name { get; set; }
        public string NormRealName { get; set; }
        public AssortmentProperties properties { get; set; } = new AssortmentProperties();
        public decimal Tfix { get; set; }
        public decimal Tfixmin { get; set; }
        public decimal Tfixmax { get; set; }
    }

    public class AssortmentProperties
    {
        public decimal NominalDiameter { get; set; }
    }

    /// <summary>
    /// One anchor's values on one base material of the material table.
    /// </summary>
    public class AnchorBaseMaterial
    {
        public int AnchorID { get; set; }
        public int MaterialID { get; set; }
        public bool Enable { get; set; }
        public decimal Hmin { get; set; }
        public decimal Cmin { get; set; }
        public decimal SminAg { get; set; }
        public decimal Smin { get; set; }
        public decimal Smin1ag { get; set; }
        public decimal Smin2ag { get; set; }
        public decimal Smin1fe { get; set; }
        public decimal Smin2fe { get; set; }
        public decimal PssScr { get; set; }
        public decimal PssCcr { get; set; }
        public bool FireApproved { get; set; }
        public double Fire_Ccrfi { get; set; }
        public double Fire_Scrfi { get; set; }
        public double Fire_Smin { get; set; }
        public double Fire_GammaMfi { get; set; }
        public double Fire_Gammainst { get; set; }
    }

    /// <summary>
    /// One anchor's characteristic resistances on one base material of the material table.
    /// </summary>
    public class AnchorBulk_Strenght
    {
        public int AnchorID { get; set; }
        public int BaseMaterialID { get; set; }
        public string StrenghtClass { get; set; }
        public decimal F0Rk { get; set; }
        public decimal GammaMc { get; set; }
        public decimal FrkT1 { get; set; }
        public decimal FrkT2 { get; set; }
        public decimal FrkT3 { get; set; }
        public decimal FrkT4 { get; set; }
        public decimal FrkT5 { get; set; }
        public bool FireApproved { get; set; }
        public double Fire_FRkfiR30 { get; set; }
        public double Fire_FRkfiR60 { get; set; }
        public double Fire_FRkfiR90 { get; set; }
        public double Fire_FRkfiR120 { get; set; }
    }

    /// <summary>
    /// A temperature range of a family; TempKey 1 to 5 selects the matching T1 to T5 columns.
    /// </summary>
    public class Temperature
    {
        public int FamilyID { get; set; }
        public double LongTerm { get; set; }
        public double ShortTerm { get; set; }
        public int TempKey { get; set; }
    }
}
