/*
 * Runs Evaluation.StartEvaluation on a small project and checks what it leaves in the first
 * support of the first beam of the first frame. It covers the winning corner support for each
 * design case, the support tension, the anchor positions, each anchor's share of the tension, and
 * the n3 limit set on the beam. Each test builds its own project and ResultData through Project
 * and Evaluate.
 */
using System.Linq;
using MUF.Calculate;
using Xunit;
using ZALDETIX.Project;

namespace ZALDETIX.Tests
{
    public class EvaluationTests
    {
        /// <summary>
        /// The four edge distances all differ, so the tests can tell which corner support is
        /// chosen. Weight, s1, s2 and gammaG set the tension checked below.
        /// </summary>
        private static Base Project()
        {
            Base project = new Base();
            project.designData.edgeXn = 100;
            project.designData.edgeXp = 300;
            project.designData.edgeYn = 200;
            project.designData.edgeYp = 150;
            project.designData.s1 = 1200;
            project.designData.s2 = 800;
            project.designData.weight = 0.5;
            project.safetyFactors.gammaG = 1.35;
            return project;
        }

        private static ResultData Evaluate(Base project)
        {
            ResultData result = new Calculate().resultData;
            Evaluation.StartEvaluation(project, result);
            return result;
        }

        [Fact]
        public void FindsTheMostUnfavourableSupportAndLoadsItsAnchors()
        {
            Base project = Project();
            ResultData result = Evaluate(project);

            Assert.Equal(2, result.winningFixingPoint);
            CalcFixingPoints support = result.frames[0].beams[0].support[0];
            // 0.648 matches 0.5 × 1.2 × 0.8 × 1.35: the weight, times s1 and s2 divided by 1000,
            // times gammaG.
            Assert.Equal(0.648, support.tension, 10);
            Assert.Equal(4, support.anchors.Count);
            foreach (CalcAnchor anchor in support.anchors)
            {
                Assert.Equal(project.support.s1 / 2, System.Math.Abs(anchor.getX()));
                Assert.Equal(project.support.s2 / 2, System.Math.Abs(anchor.getY()));
                // Each anchor's n is the support tension times 1000, shared evenly: 648 / 4 = 162.
                Assert.Equal(162, anchor.n, 10);
            }
        }

        [Fact]
        public void LCaseChoosesBetweenBottomAndTopCornersByTheVerticalEdge()
        {
            Base project = Project();
            project.designData.designCase = DesignCase.LCase;
            Assert.Equal(2, Evaluate(project).winningFixingPoint);

            // Dropping edgeYn from 200 to 100, below edgeYp of 150, moves the winner from support
            // 2 to support 0.
            project.designData.edgeYn = 100;
            Assert.Equal(0, Evaluate(project).winningFixingPoint);
        }

        [Fact]
        public void TCaseCornerDependsOnTheAnchoragePointsAndLoadsALength()
        {
            Base project = Project();
            project.designData.designCase = DesignCase.TCase;
            ResultData result = Evaluate(project);
            Assert.Equal(3, result.winningFixingPoint);
            // 0.8 matches s2 = 800 divided by 1000.
            Assert.Equal(0.8, result.frames[0].beams[0].support[0].loadsArea, 10);

            // Three anchorage points move the winner to 2, and raising edgeYp from 150 to 300 then
            // moves it to 0.
            project.designData.anchoragePoints = AnchoragePoints.Three;
            Assert.Equal(2, Evaluate(project).winningFixingPoint);

            project.designData.edgeYp = 300;
            Assert.Equal(0, Evaluate(project).winningFixingPoint);
        }

        [Theory]
        [InlineData(SupportType.Plate, 1)]
        [InlineData(SupportType.Wall, 2)]
        [InlineData(SupportType.Wallpillar, 4)]
        public void EachSupportTypeHasItsAnchorLayoutAndShareOfTheTension(SupportType type, int count)
        {
            Base project = Project();
            project.support.type = type;
            project.support.s1 = 120;
            project.support.s2 = 80;
            CalcFixingPoints support = Evaluate(project).frames[0].beams[0].support[0];

            Assert.Equal(count, support.anchors.Count);
            // Zero sums show each layout is symmetric about the support centre. The maxima are s2
            // / 2 = 40 once there are two or more anchors, and s1 / 2 = 60 only with four.
            Assert.Equal(0, support.anchors.Sum(x => x.getX()), 10);
            Assert.Equal(0, support.anchors.Sum(x => x.getY()), 10);
            Assert.Equal(count == 1 ? 0 : 40, support.anchors.Max(x => x.getY()));
            Assert.Equal(count == 4 ? 60 : 0, support.anchors.Max(x => x.getX()));
            Assert.All(support.anchors, x => Assert.Equal(648.0 / count, x.n, 10));
        }

        [Fact]
        public void N3LimitFollowsTheAnchoragePoints()
        {
            Base project = Project();
            project.maxDesignTensionValue.n3_3 = 3.0;
            project.maxDesignTensionValue.n3_over = 4.5;
            // With the default anchorage points n3 takes n3_over, and with Three it takes n3_3.
            Assert.Equal(4.5, Evaluate(project).frames[0].beams[0].n3);

            project.designData.anchoragePoints = AnchoragePoints.Three;
            Assert.Equal(3.0, Evaluate(project).frames[0].beams[0].n3);
        }
    }
}
