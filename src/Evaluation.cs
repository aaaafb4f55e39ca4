/*
 * Runs a load check for one anchored support plate. StartEvaluation stores the project and result
 * objects in static fields, seeds one frame holding one beam, then calls the private steps in a
 * fixed order that all read and write those shared fields. The first step picks the most
 * unfavorable fixing corner and adds the single support. Later steps place anchors, set concrete
 * edges around the chosen corner, compute the loaded area and the support tension, then split that
 * tension evenly over the anchors. The order matters: anchors need the support to exist, edges
 * need the chosen corner, and tension needs the loaded area.
 */
using MUF.Calculate;
using ZALDETIX.Project;
using NLog;
using System.Windows;

namespace ZALDETIX
{
    public static class Evaluation
    {
        /// <summary>
        /// Set by each StartEvaluation call and read by every private step, so they always refer to
        /// the most recent call's objects.
        /// </summary>
        public static Base projectData;
        public static ResultData resultData;

        /// <summary>
        /// The steps index frames[0] and beams[0], which are the frame and beam added here. They
        /// also rely on designCase being SCase, LCase or TCase, because only those cases add the
        /// support[0] that later steps read.
        /// </summary>
        public static void StartEvaluation(Base project, ResultData result)
        {
            //Data initialization, do not remove
            projectData = project;
            resultData = result;

            //Frame 1 data
            resultData.frames.Add(new CalcFrame(0, 0, projectData.support.hasLeverArm));
            
            //Beam 1 data
            resultData.frames[0].beams.Add(new CalcBeam(0));

            //Define the points to be used in the calculation
            DefineMostUnfavorableSupport();
            //Support analysis is performed per support
            DefineAnchorsPosition();
            // Must follow DefineMostUnfavorableSupport, since the switch below reads the
            // winningFixingPoint it sets.
            DefineConcreteEdgesCoordinates();
            //Evaluate the load area
            EvaluateLoadsArea();
            //Four points for every support
            DefineSupportsVertexes();
            //Preform the support tension, to be used in shear
            EvaluateSupportTension();

            //With all the calculation data obtained for a given support, calculated the acting forces on each anchor
            EvaluateAnchorsTension();
        }

        /// <summary>
        /// Sets the concrete limits around the fixing point, which sits at the origin. Whichever
        /// side faces away from the winning corner is extended by the design spacing: s1 along x
        /// and s2 along y. For example, with edgeXn=100, edgeXp=150 and s1=300, case 0 gives
        /// cxn=-100 and cxp=450, while case 1 gives cxn=-400 and cxp=150. Any other
        /// winningFixingPoint leaves the frame edges untouched.
        /// </summary>
        private static void DefineConcreteEdgesCoordinates()
        {
            switch (resultData.winningFixingPoint)
            {
                // Point 0 is the lower-left fixing, so its neighbouring spans lie toward +x and
                // +y.
                case 0:
                    resultData.frames[0].cxn = 0 - projectData.designData.edgeXn;
                    resultData.frames[0].cxp = 0 + projectData.designData.edgeXp + projectData.designData.s1;
                    resultData.frames[0].cyn = 0 - projectData.designData.edgeYn;
                    resultData.frames[0].cyp = 0 + projectData.designData.edgeYp + projectData.designData.s2;
                    break;
                case 1:

                    resultData.frames[0].cxn = 0 - projectData.designData.edgeXn - projectData.designData.s1;
                    resultData.frames[0].cxp = 0 + projectData.designData.edgeXp;
                    resultData.frames[0].cyn = 0 - projectData.designData.edgeYn;
                    resultData.frames[0].cyp = 0 + projectData.designData.edgeYp + projectData.designData.s2;
                    break;
                case 2:
                    resultData.frames[0].cxn = 0 - projectData.designData.edgeXn;
                    resultData.frames[0].cxp = 0 + projectData.designData.edgeXp + projectData.designData.s1;
                    resultData.frames[0].cyn = 0 - projectData.designData.edgeYn - projectData.designData.s2;
                    resultData.frames[0].cyp = 0 + projectData.designData.edgeYp;
                    break;
                case 3:
                    resultData.frames[0].cxn = 0 - projectData.designData.edgeXn - projectData.designData.s1;
                    resultData.frames[0].cxp = 0 + projectData.designData.edgeXp;
                    resultData.frames[0].cyn = 0 - projectData.designData.edgeYn - projectData.designData.s2;
                    resultData.frames[0].cyp = 0 + projectData.designData.edgeYp;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Picks the corner whose summed edge distances are smallest. The comparison is strictly
        /// greater-than, so on a tie the earlier corner is kept. SCase example: with edgeXn=100,
        /// edgeYn=200, edgeXp=50 and edgeYp=300, the sums are 300, 250, 400 and 350, so point 1
        /// wins with 250.
        /// </summary>
        private static void DefineMostUnfavorableSupport()
        {
            double winningValue = 0;
            switch (projectData.designData.designCase)
            {
                //Primeiro caso, o modelo é analisado 4x, mexendendo a ordem de acordo com o ponto de fixação da chapa em análise
                case (DesignCase.SCase):
                    //Primeira fixação, na esquerda inferior da chapa
                    winningValue = projectData.designData.edgeXn + projectData.designData.edgeYn;
                    // One support is added at the origin with the plate size, whichever corner
                    // wins. Only winningFixingPoint depends on the comparisons.
                    resultData.frames[0].beams[0].support.Add(new CalcFixingPoints(0, 0, projectData.support.plateWidth, projectData.support.plateHeight));
                    resultData.winningFixingPoint = 0;

                    if (winningValue > projectData.designData.edgeXp + projectData.designData.edgeYn)
                    {
                        //Segunda fixação, na direita inferior da chapa
                        winningValue = projectData.designData.edgeXp + projectData.designData.edgeYn;
                        resultData.winningFixingPoint = 1;
                    }

                    if (winningValue > projectData.designData.edgeXn + projectData.designData.edgeYp)
                    {
                        //Terceira fixação, na esquerda superior da chapa
                        winningValue = projectData.designData.edgeXn + projectData.designData.edgeYp;
                        resultData.winningFixingPoint = 2;
                    }

                    if (winningValue > projectData.designData.edgeXp + projectData.designData.edgeYp)
                    {
                        //Quarta fixação, na direita superior da chapa
                        winningValue = projectData.designData.edgeXp + projectData.designData.edgeYp;
                        resultData.winningFixingPoint = 3;
                    }

                    break;
                //Segundo caso, o modelo é analisado 4x, mexendendo a ordem de acordo com o ponto de fixação da chapa em análise
                case (DesignCase.LCase):
                    //Primeira fixação, na esquerda inferior da chapa
                    winningValue = projectData.designData.edgeXn + projectData.designData.edgeYn + projectData.designData.edgeXp;
                    resultData.frames[0].beams[0].support.Add(new CalcFixingPoints(0, 0, projectData.support.plateWidth, projectData.support.plateHeight));
                    resultData.winningFixingPoint = 0;

                    // Every LCase sum holds both edgeXn and edgeXp, so only edgeYn versus edgeYp
                    // can change the result. Points 0 and 1 give equal sums, as do points 2 and 3.
                    // With the strict comparison the result is therefore 0, or 2 when edgeYp is
                    // smaller than edgeYn.
                    if (winningValue > projectData.designData.edgeXp + projectData.designData.edgeYn + projectData.designData.edgeXn)
                    {
                        //Segunda fixação, na direita inferior da chapa
                        winningValue = projectData.designData.edgeXp + projectData.designData.edgeYn + projectData.designData.edgeXn;
                        resultData.winningFixingPoint = 1;
                    }

                    if (winningValue > projectData.designData.edgeXn + projectData.designData.edgeYp + projectData.designData.edgeXp)
                    {
                        //Terceira fixação, na esquerda superior da chapa
                        winningValue = projectData.designData.edgeXn + projectData.designData.edgeYp + projectData.designData.edgeXp;
                        resultData.winningFixingPoint = 2;
                    }

                    if (winningValue > projectData.designData.edgeXp + projectData.designData.edgeYp + projectData.designData.edgeXn)
                    {
                        //Quarta fixação, na direita superior da chapa
                        winningValue = projectData.designData.edgeXp + projectData.designData.edgeYp + projectData.designData.edgeXn;
                        resultData.winningFixingPoint = 3;
                    }

                    break;
                case (DesignCase.TCase):
                    //Primeira fixação, na esquerda inferior da chapa
                    winningValue = projectData.designData.edgeXn + projectData.designData.edgeYn + projectData.designData.edgeXp;
                    resultData.frames[0].beams[0].support.Add(new CalcFixingPoints(0, 0, projectData.support.plateWidth, projectData.support.plateHeight));
                    resultData.winningFixingPoint = 0;

                    // Only corners 0 and 3 are compared here. Both sums include both x edges, so
                    // the switch happens only when edgeYp is smaller than edgeYn. The corner is
                    // then reported as 3 for four anchorage points and as 2 otherwise.
                    if (winningValue > projectData.designData.edgeXp + projectData.designData.edgeYp + projectData.designData.edgeXn)
                    {
                        //Quarta fixação, na direita superior da chapa
                        winningValue = projectData.designData.edgeXp + projectData.designData.edgeYp + projectData.designData.edgeXn;
                        if (projectData.designData.anchoragePoints == AnchoragePoints.Four)
                        {
                            resultData.winningFixingPoint = 3;
                        }
                        else
                        {
                            resultData.winningFixingPoint = 2;
                        }
                    }

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Gives each anchor on support[0] an equal share of the support tension, multiplied by
        /// 1000. The divisors 1, 2 and 4 match the anchor counts that DefineAnchorsPosition creates
        /// for each type. For example, a Square support with tension 2.4 gives n=600 on each of its
        /// four anchors. An unlisted support type has no anchors, so the loop does nothing.
        /// </summary>
        private static void EvaluateAnchorsTension()
        {
            for (int i = 0; i < resultData.frames[0].beams[0].support[0].anchors.Count; i++)
            {
                switch (projectData.support.type)
                {
                    case (SupportType.Angular):
                        resultData.frames[0].beams[0].support[0].anchors[i].n = resultData.frames[0].beams[0].support[0].tension / 1 * 1000;
                        break;
                    case (SupportType.Superposto):
                        resultData.frames[0].beams[0].support[0].anchors[i].n = resultData.frames[0].beams[0].support[0].tension / 2 * 1000;
                        break;
                    case (SupportType.Square):
                        resultData.frames[0].beams[0].support[0].anchors[i].n = resultData.frames[0].beams[0].support[0].tension / 4 * 1000;
                        break;
                    default:
                        break;
                }
            }
        }

        private static void EvaluateSupportTension()
        {
            // Needs loadsArea from EvaluateLoadsArea. For example, loadsArea 0.3, weight 2 and
            // gammaG 1.35 give a tension of 0.81.
            resultData.frames[0].beams[0].support[0].tension = resultData.frames[0].beams[0].support[0].loadsArea * projectData.designData.weight * projectData.safetyFactors.gammaG;

            // The beam's n3 limit depends only on the anchorage count. Three points take n3_3, and
            // any other value takes n3_over.
            if (projectData.designData.anchoragePoints == AnchoragePoints.Three)
            {
                resultData.frames[0].beams[0].n3 = projectData.maxDesignTensionValue.n3_3;
            }
            else
            {
                resultData.frames[0].beams[0].n3 = projectData.maxDesignTensionValue.n3_over;
            }
        }

        private static void EvaluateLoadsArea()
        {
            // SCase and LCase load an area of s1 by s2, scaled down by 1000000. For example, 600
            // by 500 gives 0.3.
            if (projectData.designData.designCase == DesignCase.SCase || projectData.designData.designCase == DesignCase.LCase)
            {
                //Obter área da área de carregamento
                resultData.frames[0].beams[0].support[0].loadsArea = (projectData.designData.s1 * projectData.designData.s2) / 1000000;
            } else
            {
                // TCase, and any other design case, uses only the s2 span scaled down by 1000, so
                // 500 gives 0.5.
                resultData.frames[0].beams[0].support[0].loadsArea = projectData.designData.s2 / 1000;
            }
        }

        /// <summary>
        /// Places anchors relative to the support centre, using the support's own s1 and s2 rather
        /// than the design spans used for edges and loaded area. Angular gets one anchor at the
        /// centre. Superposto gets two at ±s2/2 on the y axis. Square gets four at the corners
        /// (±s1/2, ±s2/2). For example, s1=200 and s2=100 give (-100,50), (-100,-50), (100,50) and
        /// (100,-50).
        /// </summary>
        private static void DefineAnchorsPosition()
        {
            // The loop covers every support, though DefineMostUnfavorableSupport adds at most one.
            for (int i = 0; i < resultData.frames[0].beams[0].support.Count; i++)
            {
                switch (projectData.support.type)
                {
                    case (SupportType.Angular):
                        resultData.frames[0].beams[0].support[i].anchors.Add(new CalcAnchor(0, 0));

                        break;
                    case (SupportType.Superposto):
                        resultData.frames[0].beams[0].support[i].anchors.Add(new CalcAnchor(0, projectData.support.s2 / 2));
                        resultData.frames[0].beams[0].support[i].anchors.Add(new CalcAnchor(0, -(projectData.support.s2 / 2)));
                        break;
                    case (SupportType.Square):
                        resultData.frames[0].beams[0].support[i].anchors.Add(new CalcAnchor(-(projectData.support.s1 / 2), projectData.support.s2 / 2));
                        resultData.frames[0].beams[0].support[i].anchors.Add(new CalcAnchor(-(projectData.support.s1 / 2), -(projectData.support.s2 / 2)));
                        resultData.frames[0].beams[0].support[i].anchors.Add(new CalcAnchor((projectData.support.s1 / 2), projectData.support.s2 / 2));
                        resultData.frames[0].beams[0].support[i].anchors.Add(new CalcAnchor((projectData.support.s1 / 2), -(projectData.support.s2 / 2)));

                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Centres the plate on the origin, so a plateWidth of 300 gives cxn=-150 and cxp=150. Only
        /// support[0] receives these vertexes.
        /// </summary>
        private static void DefineSupportsVertexes()
        {
            resultData.frames[0].beams[0].support[0].cxn = -(projectData.support.plateWidth / 2);
            resultData.frames[0].beams[0].support[0].cxp = (projectData.support.plateWidth / 2);
            resultData.frames[0].beams[0].support[0].cyn = -(projectData.support.plateHeight / 2);
            resultData.frames[0].beams[0].support[0].cyp = (projectData.support.plateHeight / 2);
        }
    }
}
