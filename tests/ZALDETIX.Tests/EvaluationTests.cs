using MUF.Calculate;
using Xunit;
using ZALDETIX.Project;

namespace ZALDETIX.Tests
{
    public class EvaluationTests
    {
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
            Assert.Equal(0.648, support.tension, 10);
            Assert.Equal(4, support.anchors.Count);
            foreach (CalcAnchor anchor in support.anchors)
            {
                Assert.Equal(project.support.s1 / 2, System.Math.Abs(anchor.getX()));
                Assert.Equal(project.support.s2 / 2, System.Math.Abs(anchor.getY()));
                Assert.Equal(162, anchor.n, 10);
            }
        }
    }
}
