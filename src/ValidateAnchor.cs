/*
 * Checks an anchor configuration against the limits of its assessment and returns the numbers of
 * all failed checks as a list of integers. There are two entry overloads: one takes separate
 * anchor and result data, and the other takes a Calculate object plus the real concrete class.
 * Each entry first copies its arguments into the static fields. The private checks then read only
 * those fields, branching on whether assessment contains "ETAG 020" or "ETAG 001" and on whether
 * the material is category BASIS with a negative ID. The base-material check gates all later
 * checks, and the fields keep their values between calls.
 */
using ZALDETIX;
using ZALDETIX.Project;
using MUF.Calculate;
using MUF.ACP.Calculate;
using Calculate = MUF.ACP.Calculate.Calculate;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace ZALDETIX
{
    /// <summary>
    /// Eine Klasse zur Validierung der Verankerung.
    /// Die Anker werden anhand der Vorgaben aus der ETAG bzw. ACP geprüft.
    /// Der Rückgabewert ist eine Liste der Fehlernummern.
    /// </summary>

    public static class ValidateAnchor
    {
        /// <summary>
        /// Projekt
        /// </summary>
        public static Base projectData;

        /// <summary>
        /// übergebene Ankerdaten
        /// </summary>
        public static AnchorData anchorData;

        /// <summary>
        /// für die ACP-Berechnung 
        /// </summary>
        private static Calculate calculate;

        /// <summary>
        /// übergebene Ergebnisdaten
        /// </summary>
        public static ResultData resultData;

        /// <summary>
        /// in welcher ETAG oder Zulassung-Assessment
        /// </summary>
        public static string assessment;

        /// <summary>
        /// die tatsächliche Betongüte
        /// </summary>
        public static string realConcreteClass;



        /// <summary>
        /// Start der Validierung für den ETAG 20.
        /// </summary>
        /// <param name="project">Projekt</param>
        /// <param name="anchor">Ankerdaten</param>
        /// <param name="result">Ergebnisdaten</param>
        /// <param name="ass">Zulassung/ETAG</param>
        /// <returns>Returnt eine Liste der Errors.</returns>
        public static List<int> StartValidateAnchor(Base project, AnchorData anchor, ResultData result, string ass)
        {
            // The checks take no parameters and read these static fields, so the fields must be
            // assigned before any check runs. This overload does not assign calculate or
            // realConcreteClass, so those keep whatever an earlier call stored.
            projectData = project;

            anchorData = anchor;
            resultData = result;

            assessment = ass;

            List<int> errorList = new List<int>();


            // With fire design enabled, this overload reports 613 unconditionally, whatever the
            // anchor data.
            if (project.Fire.enabled)
            {
                errorList.Add(613);
            }            


            // If the base material is not approved, only 823 is added and every geometric, fixture
            // and temperature check is skipped, so the list then holds at most 613 and 823.
            if (!ValidateBaseMaterialApproved())
            {
                errorList.Add(823);
            }
            else 
            {
                // Each geometric check runs on its own, so 824, 825, 826 and 828 can appear
                // together in one result.
                if (!ValidateMinimumDistance())
                {
                    errorList.Add(824);
                }
                if (!ValidateMinimumDistanceEdge())
                {
                    errorList.Add(825);
                }
                if (!ValidateAnchorsDistance())
                {
                    errorList.Add(826);
                }
                if (!ValidateWallThickness())
                {
                    errorList.Add(828);
                }

                // When the fixture thickness is out of range, the two helpers test each bound
                // separately to choose the code. Example: dmortar 10 plus tfix 20 gives 30; with
                // tfixmin 40 that adds 626, and with tfixmax 25 it adds 627.
                if (!ValidateFix())
                {
                    if (FixTooSmall())
                    {
                        errorList.Add(626);
                    }
                    if (FixTooBig())
                    {
                        errorList.Add(627);
                    }
                }

                // TemperatureValidation returns "", "868" or "869". Only a non-empty result is
                // converted to an integer and added, and the method is evaluated a second time to
                // get that value.
                if (TemperatureValidation().Length > 0)
                {
                    errorList.Add(Convert.ToInt32(TemperatureValidation()));
                }
            }
            // The list is empty when every check passes.
            return errorList;
        }

        /// <summary>
        /// Prüft bei Methode C, ob die maßgebende Substratdicke kleiner als scr ist.
        /// substrat_dicke: sind beide Abstände gesetzt, gilt der kleinere, sonst der gesetzte Wert.
        /// </summary>
        /// <returns>True oder False.</returns>
        private static bool ValidateMethodC()
        {
            // The check applies only when the calculation uses method C and the material is
            // category BASIS with a negative ID; every other case passes. If both s1 and s2 are
            // zero, the method passes without comparing to scr. Example: s1 150 and s2 0 give 150;
            // s1 150 and s2 100 give 100, which fails against an scr of 120.
            if (calculate.methodC)
            {
                if (projectData.material.category == Category.BASIS && projectData.material.ID < 0)
                {                    
                    double substrat_dicke = 0.0;

                    if (projectData.support.s1 == 0 && projectData.support.s2 == 0)
                    {
                        return true;
                    }
                    else if ((projectData.support.s1 == 0 && projectData.support.s2 != 0) || (projectData.support.s2 == 0 && projectData.support.s1 != 0))
                    {
                        if (projectData.support.s1 > projectData.support.s2)
                            substrat_dicke = projectData.support.s1;
                        else
                            substrat_dicke = projectData.support.s2;
                    }
                    else if (projectData.support.s1 >= projectData.support.s2)
                        substrat_dicke = projectData.support.s2;
                    else
                        substrat_dicke = projectData.support.s1;
                    
                    if (substrat_dicke < calculate.scr)
                    {                       
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Start der Validierung für den ETAG 1.
        /// </summary>
        /// <param name="project">Projekt</param>
        /// <param name="calc">ACP-Berechnung</param>
        /// <param name="ass">Zulassung/ETAG</param>
        /// <param name="rcc">tatsächliche Betongüte</param>
        /// <returns>Returnt eine Liste der Errors.</returns>
        public static List<int> StartValidateAnchor(Base project, Calculate calc, string ass, string rcc)
        {
            // The fields are assigned first, as in the other overload. anchorData and resultData
            // keep what the last call of the other overload stored, and the checks still read them
            // when assessment contains "ETAG 020".
            projectData = project;
            calculate = calc;
            assessment = ass;
            realConcreteClass = rcc;

            List<int> errorList = new List<int>();

            // Fire adds 613 at most once here. It is added either when the calculation is not
            // suitable for fire, or when the calculation is suitable but the material is not and
            // the base material is otherwise approved.
            if (project.Fire.enabled && !calc.suitableForFire)
            {
                errorList.Add(613);
            }
            else if (project.Fire.enabled && !calc.materialSuitableForFire && ValidateBaseMaterialApproved001())
            {
                errorList.Add(613);
            }

            // As in the other overload, a failed approval adds 823 and skips every remaining
            // check.
            if (!ValidateBaseMaterialApproved001())
            {
                errorList.Add(823);
            }
            else 
            {
                if (!ValidateMinimumDistance())
                {
                    errorList.Add(824);
                }
                if (!ValidateMinimumDistanceEdge())
                {
                    errorList.Add(825);
                }
                if (!ValidateAnchorsDistance())
                {
                    errorList.Add(826);
                }
                if (!ValidateWallThickness())
                {
                    errorList.Add(828);
                }
                // Here the fixture limits come from calculate instead of from the anchor
                // assortment.
                if (!ValidateFix001())
                {
                    if (Fix001TooSmall())
                    {
                        errorList.Add(626);
                    }
                    if (Fix001TooBig())
                    {
                        errorList.Add(627);
                    }
                }

                // The temperature check runs only for an anchorType exactly equal to "Chemical";
                // string.Equals compares ordinally and case-sensitively.
                if (calc.anchorType.Equals("Chemical"))
                {
                    if (TemperatureValidation().Length > 0)
                    {
                        errorList.Add(Convert.ToInt32(TemperatureValidation()));
                    }
                }

                // A failed method C substrate-thickness check adds 881, which only this overload
                // reports.
                if (!ValidateMethodC())
                {
                    errorList.Add(881);
                }
            }

            return errorList;
        }

        /// <summary>
        /// The total fixture thickness is dmortar plus tfix. Both comparisons are strict, so values
        /// equal to tfixmin or tfixmax pass.
        /// </summary>
        private static bool ValidateFix()
        {
            if (projectData.support.dmortar + projectData.support.tfix < anchorData.assortment.tfixmin)
            {
                return false;
            }
            if (projectData.support.dmortar + projectData.support.tfix > anchorData.assortment.tfixmax)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// FixTooSmall and FixTooBig repeat the two comparisons of ValidateFix so that the caller
        /// can report which bound failed.
        /// </summary>
        private static bool FixTooSmall()
        {
            if (projectData.support.dmortar + projectData.support.tfix < anchorData.assortment.tfixmin)
            {
                return true;
            }
            return false;
        }

        private static bool FixTooBig()
        {
            if (projectData.support.dmortar + projectData.support.tfix > anchorData.assortment.tfixmax)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// This is the same inclusive range test as ValidateFix, with the bounds taken from
        /// calculate.
        /// </summary>
        private static bool ValidateFix001()
        {
            if (projectData.support.dmortar + projectData.support.tfix < calculate.tfixmin)
            {
                return false;
            }
            if (projectData.support.dmortar + projectData.support.tfix > calculate.tfixmax)
            {
                return false;
            }
            return true;
        }

        private static bool Fix001TooSmall()
        {
            if (projectData.support.dmortar + projectData.support.tfix < calculate.tfixmin)
            {
                return true;
            }
            return false;
        }

        private static bool Fix001TooBig()
        {
            if (projectData.support.dmortar + projectData.support.tfix > calculate.tfixmax)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns an error number as a string: a negative characteristic value gives "868" and
        /// zero gives "869". A positive value, or an assessment containing neither ETAG text, gives
        /// "". ETAG 020 is tested first, so a text containing both uses anchorData.
        /// </summary>
        private static string TemperatureValidation()
        {
            if (assessment.Contains("ETAG 020"))
            {
                // Category BASIS with a negative ID is judged by nrkp; every other material is
                // judged by frk of anchorBulk_Strenght.
                if ((projectData.material.category == Category.BASIS && projectData.material.ID < 0))
                {
                    if (anchorData.nrkp < 0)
                    {
                        return "868";
                    }

                    else if (anchorData.nrkp == 0)
                    {
                        return "869";
                    }
                }
                else
                {
                    if (anchorData.anchorBulk_Strenght.frk < 0)
                    {
                        return "868";
                    }

                    else if (anchorData.anchorBulk_Strenght.frk == 0)
                    {
                        return "869";
                    }
                }
            }
            else if (assessment.Contains("ETAG 001"))
            {
                // This branch mirrors the ETAG 020 branch but reads its values from calculate.
                if ((projectData.material.category == Category.BASIS && projectData.material.ID < 0))
                {
                    if (calculate.nrkp < 0)
                    {
                        return "868";
                    }

                    else if (calculate.nrkp == 0)
                    {
                        return "869";
                    }
                }
                else
                {
                    if (calculate.anchorBulk_Strenght.frk < 0)
                    {
                        return "868";
                    }

                    else if (calculate.anchorBulk_Strenght.frk == 0)
                    {
                        return "869";
                    }
                }
            }
            return "";
        }

        /// <returns>True oder False.</returns>
        private static bool ValidateWallThickness()
        {
            // tempHeight stays 0.0 unless a minimum thickness is loaded below.
            double tempHeight = 0.0;

            if (assessment.Contains("ETAG 020"))
            {
                // Only category BASIS with a negative ID has a minimum thickness here; every other
                // material returns true at once.
                if (projectData.material.category == Category.BASIS && projectData.material.ID < 0)
                {
                    tempHeight = anchorData.hmin;
                }
                else if (projectData.material.category == Category.BASIS && projectData.material.ID >= 0)
                {
                    return true;
                }
                else
                    return true;
            }
            else if (assessment.Contains("ETAG 001"))
            {
                if (projectData.material.category == Category.BASIS && projectData.material.ID < 0)
                {
                    tempHeight = calculate.hmin;
                }
                else if (projectData.material.category == Category.BASIS && projectData.material.ID >= 0)
                {
                    return true;
                }
                else
                    return true;
            }

            // This point is reached only for BASIS with a negative ID, or for an assessment naming
            // neither ETAG. In the second case tempHeight is 0.0, so any non-negative H passes.
            // Example: an H of 100 against an hmin of 120 fails.
            if (!(projectData.material.category == Category.BASIS && projectData.material.ID >= 0))
            {
                if (projectData.designData.H < tempHeight)
                {
                    return false;
                }
            }

            return true;
        }

        /// <returns>True oder False.</returns>
        private static bool ValidateAnchorsDistance()
        {
            CalcFixingPoints tempFixingpoints;

            double tempDistance1 = 0.0, tempDistance2 = 0.0;


            if (assessment.Contains("ETAG 020"))
            {
                tempFixingpoints = resultData.frames[0].beams[0].support[0];
            }
            else
            {
                tempFixingpoints = calculate.framesList[0].beams[0].support[0];
            }

            // The usable spacings depend on the support type. A plate uses the design spacings
            // directly, a wall subtracts support s2 from design s2, and a wall pillar subtracts
            // support s1 and s2 from their design values. Example: a wall with design s2 500 and
            // support s2 200 leaves 300. Any other support type leaves both spacings at 0.0.
            switch (projectData.support.type)
            {
                case SupportType.Plate:

                    if (projectData.designData.designCase != DesignCase.WP) // zwischen der Wandpfeiler gibt es kein s1 Unterschied bei Design
                    {
                        tempDistance1 = projectData.designData.s1;
                    }

                    tempDistance2 = projectData.designData.s2;
                    break;
                case SupportType.Wall:
                    if (projectData.designData.designCase != DesignCase.WP) // zwischen der Wandpfeiler gibt es kein s1 Unterschied bei Design
                    {
                        tempDistance1 = projectData.designData.s1;
                    }

                    tempDistance2 = projectData.designData.s2 - projectData.support.s2;
                    break;
                case SupportType.Wallpillar:

                    if (projectData.designData.designCase != DesignCase.WP) // zwischen der Wandpfeiler gibt es kein s1 Unterschied bei Design
                    {
                        tempDistance1 = projectData.designData.s1 - projectData.support.s1;
                    }

                    tempDistance2 = projectData.designData.s2 - projectData.support.s2;
                    break;
            }


            // For BASIS with a negative ID, each spacing must reach twice ccrn; with ccrn 80 the
            // limit is 160, so a spacing of 150 fails. Other materials use gsmin1 and gsmin2. In
            // design case WP, tempDistance1 stays 0.0 and only the second spacing is checked.
            if (assessment.Contains("ETAG 020"))
            {
                if (projectData.material.category == Category.BASIS && projectData.material.ID < 0)
                {

                    if (projectData.designData.designCase != DesignCase.WP)
                    {
                        if (tempDistance1 < (anchorData.ccrn * 2) || tempDistance2 < (anchorData.ccrn * 2))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (tempDistance2 < (anchorData.ccrn * 2))
                        {
                            return false;
                        }
                    }

                    return true;
                }
                else
                {
                    if (projectData.designData.designCase != DesignCase.WP)
                    {
                        if (tempDistance1 < anchorData.anchorBaseMaterial.gsmin1 || tempDistance2 < anchorData.anchorBaseMaterial.gsmin2)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (tempDistance2 < anchorData.anchorBaseMaterial.gsmin2)
                        {
                            return false;
                        }
                    }

                    return true;
                }
            }
            else if (assessment.Contains("ETAG 001"))
            {
                // The limits are the same as in the ETAG 020 branch but are read from calculate.
                if (projectData.material.category == Category.BASIS && projectData.material.ID < 0)
                {
                    if (projectData.designData.designCase != DesignCase.WP)
                    {
                        if (tempDistance1 < (calculate.ccrn * 2) || tempDistance2 < (calculate.ccrn * 2))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (tempDistance2 < (calculate.ccrn * 2))
                        {
                            return false;
                        }
                    }
                    return true;
                }
                else
                {

                    if (projectData.designData.designCase != DesignCase.WP)
                    {
                        if (tempDistance1 < calculate.anchorBaseMaterial.gsmin1 || tempDistance2 < calculate.anchorBaseMaterial.gsmin2)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (tempDistance2 < calculate.anchorBaseMaterial.gsmin2)
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }

            // An assessment naming neither ETAG passes.
            return true;
        }

        /// <returns>True oder False.</returns>
        private static bool ValidateMinimumDistanceEdge()
        {
            // For every anchor of the first support, collects its distance to each of the four
            // edges and keeps the smallest value overall.
            double checkedanchorDistance = 0.0;
            List<double> savedDistances = new List<double>();

            CalcFixingPoints tempFixingpoints;

            // The anchors come from the first support of the first beam of the first frame:
            // resultData supplies them for ETAG 020, and calculate supplies them for anything
            // else.
            if (assessment.Contains("ETAG 020"))
            {
                tempFixingpoints = resultData.frames[0].beams[0].support[0];
            }
            else
            {
                tempFixingpoints = calculate.framesList[0].beams[0].support[0];
            }

            // The x and y distances are taken separately, not as a diagonal. Example: an anchor at
            // x 100, with edgeXn 0 and edgeXp 300, contributes 100 and 200.
            for (int i = 0; i < tempFixingpoints.anchors.Count; i++)
            {
                savedDistances.Add(Math.Abs(tempFixingpoints.anchors[i].getX() - projectData.designData.edgeXp));
                savedDistances.Add(Math.Abs(tempFixingpoints.anchors[i].getX() - projectData.designData.edgeXn));
                savedDistances.Add(Math.Abs(tempFixingpoints.anchors[i].getY() - projectData.designData.edgeYn));
                savedDistances.Add(Math.Abs(tempFixingpoints.anchors[i].getY() - projectData.designData.edgeYp));
            }
            // Min throws InvalidOperationException when the support has no anchors, because the
            // list is then empty.
            checkedanchorDistance = savedDistances.Min();


            if (assessment.Contains("ETAG 020"))
            {
                // Under ETAG 020, BASIS with a negative ID is compared with cmin, and every other
                // material with the anchorBaseMaterial cmin.
                if (projectData.material.category == Category.BASIS && projectData.material.ID < 0)
                {
                    if (checkedanchorDistance < anchorData.cmin)
                        return false;
                }
                else
                {
                    if (checkedanchorDistance < anchorData.anchorBaseMaterial.cmin)
                        return false;
                }
            }
            else if (assessment.Contains("ETAG 001"))
            {
                // This branch chooses the limit by the sign of ID alone, without testing the
                // category.
                if (projectData.material.ID >= 0)
                {
                    if (checkedanchorDistance < calculate.anchorBaseMaterial.cmin)
                        return false;
                }
                else
                {
                    if (checkedanchorDistance < calculate.cmin)
                        return false;
                }
            }

            return true;
        }

        /// <returns>True oder False.</returns>
        private static bool ValidateMinimumDistance()
        {
            // Plate supports pass at once. A wall checks its s2 and a wall pillar checks the
            // smaller of s1 and s2; other support types keep 0.0.
            double checkedDistance = 0.0;

            if (projectData.support.type == SupportType.Plate)
            {
                return true;
            }
            if (projectData.support.type == SupportType.Wall)
            {
                checkedDistance = projectData.support.s2;
            }
            else if (projectData.support.type == SupportType.Wallpillar)
            {
                checkedDistance = projectData.support.s1;
                if (checkedDistance > projectData.support.s2)
                    checkedDistance = projectData.support.s2;
            }

            if (assessment.Contains("ETAG 020"))
            {
                if (projectData.material.category == Category.BASIS && projectData.material.ID < 0)
                {
                    if (checkedDistance < anchorData.smin)
                    {
                        return false;
                    }
                }
                else
                {
                    // Other materials test the raw support values, and a wall pillar fails only if
                    // s1 is below smin1 and s2 is also below smin2. Example: s1 100 and s2 300
                    // with both limits at 150 passes.
                    if (projectData.support.type == SupportType.Wallpillar)
                    {
                        if ((projectData.support.s1 < anchorData.anchorBaseMaterial.smin1)
                            &&
                            (projectData.support.s2 < anchorData.anchorBaseMaterial.smin2))
                        {
                            return false;
                        }
                    }
                    else if (projectData.support.type == SupportType.Wall)
                    {
                        if (projectData.support.s2 < anchorData.anchorBaseMaterial.smin2)
                        {
                            return false;
                        }
                    }
                }
            }
            else if (assessment.Contains("ETAG 001"))
            {
                // Under ETAG 001, both material branches compare the checked distance with
                // calculate.smin.
                if (projectData.material.category == Category.BASIS && projectData.material.ID >= 0)
                {
                    if (checkedDistance < calculate.smin)
                    {
                        return false;
                    }
                }
                else
                {
                    if (checkedDistance < calculate.smin)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <returns>True oder False.</returns>
        private static bool ValidateBaseMaterialApproved()
        {
            // For BASIS with a negative ID, the concrete class string must match exactly. C12/15
            // needs the C1215 flag, C16/20 needs C1620, and any other class passes with either
            // C2025 or C1620. A missing flag in the first two cases falls through to false.
            if (projectData.material.category == Category.BASIS && projectData.material.ID < 0)
            {
                if (projectData.material.concreteClass.Equals("C12/15"))
                {
                    if (anchorData.C1215)
                    {
                        return true;
                    }
                }
                else if (projectData.material.concreteClass.Equals("C16/20"))
                {
                    if (anchorData.C1620)
                    {
                        return true;
                    }
                }
                else
                {
                    if (anchorData.C2025 || anchorData.C1620)
                    {
                        return true;
                    }

                    else return false;
                }
            }
            else if (anchorData.anchorBaseMaterial != null)
            {
                // Every other material counts as approved whenever anchorBaseMaterial is set; the
                // category is not checked.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses realConcreteClass instead of the project's concrete class. C12/15 needs
        /// calculate.C1215, C16/20 is never approved, and other classes need C2025. BASIS with an
        /// ID of zero or above needs a set anchorBaseMaterial, and any other category returns
        /// false.
        /// </summary>
        private static bool ValidateBaseMaterialApproved001()
        {
            if (projectData.material.category == Category.BASIS && projectData.material.ID < 0)
            {
                if (realConcreteClass.Equals("C12/15"))
                {
                    if (calculate.C1215)
                    {
                        return true;
                    }
                }
                else if (realConcreteClass.Equals("C16/20"))
                {
                    return false;
                }
                else
                {
                    if (calculate.C2025)
                    {
                        return true;
                    }

                    else return false;
                }
            }
            else if (projectData.material.category == Category.BASIS && projectData.material.ID >= 0)
            {
                if (calculate.anchorBaseMaterial != null)
                { 
                    return true;
                }
            }

            return false;
        }
    }
}// end of namespace
