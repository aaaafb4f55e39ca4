using System;
using System.Collections.Generic;
using MUF.Calculate;
using ZALDETIX.Project;

namespace ZALDETIX
{
    /// <summary>
    /// Finds the input faults that make the evaluation of a project meaningless.
    /// </summary>
    public static class PreCheck
    {
        /// <summary>
        /// Returns the words-table codes of the faults: 901 weight not positive, 902 a panel
        /// spacing of the design case not positive (s2 always, s1 in the S and L cases), 903 plate
        /// width or height not positive, 904 an anchor outside its plate. An empty list lets the
        /// check go on.
        /// </summary>
        public static List<int> StartPreCheck(Base project, ResultData result)
        {
            List<int> errorList = new List<int>();
            DesignData design = project.designData;
            Support support = project.support;

            if (design.weight <= 0)
            {
                errorList.Add(901);
            }
            if (design.s2 <= 0 || (design.s1 <= 0 && (design.designCase == DesignCase.SCase || design.designCase == DesignCase.LCase)))
            {
                errorList.Add(902);
            }
            if (support.plateWidth <= 0 || support.plateHeight <= 0)
            {
                errorList.Add(903);
            }
            else if (result.frames[0].beams[0].support[0].anchors.Exists(x => Math.Abs(x.getX()) > support.plateWidth / 2 || Math.Abs(x.getY()) > support.plateHeight / 2))
            {
                errorList.Add(904);
            }
            return errorList;
        }
    }
}
