/*
 * Runs an anchor-suitability calculation for one project over the assortments in the loaded
 * database and collects the results as ResultDataView rows. DoCalculation evaluates and pre-checks
 * the project once. Then, for each remaining assortment, it picks an ETAG 020 or ETAG 001
 * calculator from the family's assessment text and fills it from the project and database records
 * through the Populate helpers. It then validates the anchor and either records the reasons it is
 * unsuitable or runs StartCalc. All state is shared through static fields, so the helpers depend
 * on DoCalculation having set projectData, mdbData and the calculator lists first, and on the
 * counters matching list positions. In debug mode a text trace goes to a desktop file through tw,
 * and fire mode swaps the project's concrete class for C20/25 and restores it afterward.
 */
using MU.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ZALDETIX
{
    /// <summary>
    /// Every field is static and DoCalculation reassigns most of them at its start, so each call
    /// discards the calculators and views of the previous call; the private helpers read these
    /// fields instead of taking them as parameters.
    /// </summary>
    public static class DoCalc
    {

        /// <summary>
        /// The file is on the current user's desktop; new StreamWriter(path) in debug mode creates
        /// or overwrites it, so each debug run leaves only its own trace.
        /// </summary>
        public static string path = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\ZALDETIX_CalcResult.txt";
        /// <summary>
        /// Database lists that the main loop walks. DoCalculation points them at the mdbData lists
        /// and then replaces them with sorted copies; filterManager may replace them again with
        /// narrowed lists before the loop starts.
        /// </summary>
        public static List<Family> allFamilies = new List<Family>();
        public static List<Anchor> allAnchors = new List<Anchor>();
        public static List<Assortment> allAssortments = new List<Assortment>();
        /// <summary>
        /// An entry is added for each assortment that reaches validation, whether it is found
        /// unsuitable or is calculated; an assortment whose family matches neither assessment
        /// string adds none.
        /// </summary>
        public static List<ResultDataView> resDataView;
        /// <summary>
        /// Position k holds the calculator for the k-th ETAG 020 assortment handled in this run,
        /// and printMethodCounter is the index of the current one; the ETAG 001 list works the same
        /// way with printMethodCounter001.
        /// </summary>
        public static List<MUF.Calculate.Calculate> E020calculateList;
        public static List<MUF.ACP.Calculate.Calculate> E001calculateList;
        /// <summary>
        /// The calculator being set up. The first ETAG 020 one is the instance that Evaluation and
        /// PreCheck filled, and it becomes entry 0 of its list instead of a fresh object.
        /// </summary>
        public static MUF.Calculate.Calculate E020calculate;
        public static MUF.ACP.Calculate.Calculate E001calculate;
        /// <summary>
        /// Passed to every ETAG 001 StartCalc call; DoCalculation sets it from the project material
        /// alone, so it is the same for all assortments of a run.
        /// </summary>
        public static bool prestressed = false;
        /// <summary>
        /// Open only when DoCalculation was called with debug true; the Print helpers write to it
        /// without checking, so they may run only after it is opened.
        /// </summary>
        public static TextWriter tw;
        public static Project.Base projectData;
        public static ZALDETIXData mdbData;
        /// <summary>
        /// Its Maximum is the assortment count after filtering and each loop pass adds one;
        /// DoCalculation also lets pending dispatcher work run after each step so the bar can
        /// redraw.
        /// </summary>
        public static ProgressBar progressBar;
        public static bool isDebug;

        /// <summary>
        /// The calculators the Print helpers read from; PrintProjectAndEvalData and the
        /// PrintTextOutput overloads set them just before printing.
        /// </summary>
        public static MUF.Calculate.Calculate calculate;
        public static MUF.ACP.Calculate.Calculate calculate001;

        /// <summary>
        /// Start calculation
        /// </summary>
        /// <param name="project">Project Base</param>
        /// <param name="dbData">ZALDETIX Data (mdb)</param>
        /// <param name="progress">Progress Bar Reference</param>
        /// <param name="debug">Debug</param>
        /// <returns>
        /// True or False for calculation
        /// </returns>
        public static bool DoCalculation(Project.Base project, ZALDETIXData dbData, ProgressBar progress, bool debug)
        {
            // New calculator objects for this run; E020calculate is the one whose resultData
            // receives the evaluated frames below.
            E020calculate = new MUF.Calculate.Calculate();
            E001calculate = new MUF.ACP.Calculate.Calculate();
            E020calculateList = new List<MUF.Calculate.Calculate>();
            E001calculateList = new List<MUF.ACP.Calculate.Calculate>();
            progressBar = progress;
            projectData = project;
            mdbData = dbData;
            // These assignments share the database's own lists; the OrderBy calls then build new
            // sorted lists, so the mdbData lists keep their order. OrderBy is stable, so items
            // with equal Sort keep their database order.
            allFamilies = mdbData.families;
            allAnchors = mdbData.anchors;
            allAssortments = mdbData.assortments;
            allFamilies = allFamilies.OrderBy(x => x.Sort).ToList();
            allAnchors = allAnchors.OrderBy(x => x.Sort).ToList();
            isDebug = debug;
            // Error codes from PreCheck; each code is later turned into text through
            // Helper.getWords.
            List<int> AnchorErrorList = new List<int>();
            // Reason codes from ValidateAnchor for the current assortment; an empty list means the
            // anchor passed validation and is calculated.
            List<int> unsuitableReasonList = new List<int>();
            resDataView = new List<ResultDataView>();
            // Holds the user's concrete class while fire mode replaces it on the shared project.
            // It is written back at each exit, and it is also handed to the ETAG 001 material and
            // validation steps, which need the real class.
            string tempConcreteClass;
            // Each counter is both the number of calculators of its kind finished so far and the
            // index of the current one in its list. Example: after two ETAG 020 assortments
            // printMethodCounter is 2, and the third one uses E020calculateList[2].
            int printMethodCounter, printMethodCounter001;
            // Frames rebuilt through the CalcFrame constructor from the evaluated ones; every
            // calculator after the first of its kind gets frames built from these instead of
            // sharing the first calculator's lists.
            List<MUF.Calculate.CalcFrame> tempFrames = new List<MUF.Calculate.CalcFrame>();

            // INFO: Evaluate if we should use the evaluation of support location
            Evaluation.StartEvaluation(projectData, E020calculate.resultData);

            // A nonempty list stops the run before the concrete class is touched, the trace file
            // is opened or the progress bar is reset.
            AnchorErrorList = PreCheck.StartPreCheck(projectData, E020calculate.resultData);

            if (AnchorErrorList.Count != 0)
            {
                DisplayErrorMessage(AnchorErrorList);
                // Clearing the calculator here leaves the other static fields, such as projectData
                // and mdbData, holding this call's values.
                E020calculate = null;
                return false;
            }

            // INFO: Setup variables for fire calculation
            // INFO: Save fire variables in aux variables
            tempConcreteClass = projectData.material.concreteClass;

            // The substitute class is seen by everything that reads
            // projectData.material.concreteClass until it is put back. It is restored in the
            // loop's finally after each assortment, in the catch, and once more after the loop.
            if (projectData.Fire.enabled)
                projectData.material.concreteClass = "C20/25";

            // Concrete with a database material ID of zero or more counts as prestressed; a
            // negative ID, or any other category, does not. Example: category Concrete with ID 3
            // gives true, and ID -1 gives false.
            if (project.material.category == Project.Category.Concrete && project.material.ID >= 0)
            {
                prestressed = true;
            }
            else
                prestressed = false;

            // Frames from Evaluation are copied twice: into the first ETAG 001 calculator, and
            // into tempFrames as the source for later calculators. E020calculate keeps the
            // originals.
            foreach (MUF.Calculate.CalcFrame frame in E020calculate.resultData.frames)
            {
                E001calculate.framesList.Add(new MUF.Calculate.CalcFrame(frame));
                tempFrames.Add(new MUF.Calculate.CalcFrame(frame));
            }

            // INFO: Create txt file for verification saving
            if (debug)
            {
                // Opened before the loop so the project header is written once;
                // PrintProjectAndEvalData reads the evaluated frames of E020calculate, which exist
                // by this point.
                tw = new StreamWriter(path);
                PrintProjectAndEvalData(E020calculate);
            }

            // Filtering must come before setupProgressBar so the bar's Maximum counts only the
            // assortments that are left.
            if (projectData.Filter.Active)
                filterManager(projectData, mdbData);

            setupProgressBar();
            // Both counters start at zero, so the first calculator of each kind is the reused one.
            printMethodCounter = 0;
            printMethodCounter001 = 0;

            // INFO: Loop in all assortments (ETA-002)
            foreach (Assortment tempAss in allAssortments)
            {
                // Find returns null when no anchor has the assortment's AnchorID, and the family
                // lookup on the next line then throws; both lines are outside the try, so the
                // catch below does not handle that exception.
                Anchor tempAnc = allAnchors.Find(x => x.ID == tempAss.AnchorID);
                Family tempFam = allFamilies.Find(x => x.ID == tempAnc.FamilyID);

                // An assortment whose anchor belongs to the family given by Filter.FamilyID is
                // skipped before any calculator, counter or progress step is touched.
                if (projectData.Filter.FamilyID.Equals(tempAnc.FamilyID))
                    continue;
                
                // The family's Assessment text selects the calculator kind; a family matching
                // neither string gets no calculator and, further down, no populate step, no
                // calculation and no view.
                if (tempFam.Assessment.Contains("ETAG 020"))
                {
                    // The first assortment of this kind reuses E020calculate with its evaluated
                    // frames, and later ones get a new calculator whose frames are rebuilt from
                    // tempFrames. The counter advances only after the entry is used, so the new
                    // entry always lands at index printMethodCounter.
                    if (printMethodCounter > 0)
                    {
                        E020calculate = new MUF.Calculate.Calculate();
                        for (int i = 0; i < tempFrames.Count; i++)
                        {
                            E020calculate.resultData.frames.Add(new MUF.Calculate.CalcFrame(tempFrames[i]));
                        }
                        E020calculateList.Add(E020calculate);
                    }
                    else
                        E020calculateList.Add(E020calculate);
                }
                else if (tempFam.Assessment.Contains("ETAG 001"))
                {
                    // Same reuse rule for ETAG 001: the first calculator already holds the frames
                    // copied before the loop.
                    if (printMethodCounter001 > 0)
                    {
                        E001calculate = new MUF.ACP.Calculate.Calculate();
                        for (int i = 0; i < tempFrames.Count; i++)
                        {
                            E001calculate.framesList.Add(new MUF.Calculate.CalcFrame(tempFrames[i]));
                        }
                        E001calculateList.Add(E001calculate);
                    }    
                    else
                        E001calculateList.Add(E001calculate);
                }

                // Project values are copied into the calculator before the anchor data, so the
                // validation below sees both.
                if (tempFam.Assessment.Contains("ETAG 020"))
                    PopulateCalculationProjectData(printMethodCounter);

                if (tempFam.Assessment.Contains("ETAG 001"))
                    PopulateACPCalculationProjectData(printMethodCounter001);

                // Dispatcher.Invoke with an empty action at Background priority returns only after
                // queued work of higher priority, such as rendering, has run, so the progress bar
                // redraws while this loop occupies the UI thread.
                progressBar.Value += 1;
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));

                // Only enabled base-material rows for this anchor are kept, while bulk-strength
                // rows are taken regardless of any flag. The populate helpers narrow both lists
                // further by material ID.
                List<AnchorBaseMaterial> anchorBaseMaterial = mdbData.anchorBaseMaterials.FindAll(x => x.AnchorID == tempAnc.ID && x.Enable);
                List<AnchorBulk_Strenght> anchorBulk_Strength = mdbData.anchorBulk_Strengths.FindAll(x => x.AnchorID == tempAnc.ID);
                // The populate helpers read family.Anchor and family.Anchor.Assortment, so these
                // assignments must come first. They change the shared Family object, which
                // afterwards keeps the last anchor and assortment handled.
                tempFam.Anchor = tempAnc;
                tempFam.Anchor.Assortment = tempAss;


               
                // Any exception while populating, validating or calculating ends the whole run
                // with false; assortments after the failing one are not handled.
                try
                {
                    if (tempFam.Assessment.Contains("ETAG 020"))
                    {
                        // A fresh AnchorData replaces whatever the calculator held, including on
                        // the reused first calculator, and it must exist before PopulateAnchorData
                        // writes into it.
                        E020calculateList[printMethodCounter].anchorData = new MUF.Calculate.AnchorData();
                        PopulateAnchorData(tempFam, anchorBaseMaterial, anchorBulk_Strength, printMethodCounter);
                    }
                    
                    if (tempFam.Assessment.Contains("ETAG 001"))
                    {
                        // Order matters here. PopulateACPAnchorData sets suitableForFire and the
                        // anchor's fire data, and PopulateACPMaterialData reads suitableForFire
                        // and adds the material's fire data. setFireVariables then copies the fire
                        // values over the normal ones.
                        PopulateACPAnchorData(tempFam, printMethodCounter001);
                        PopulateACPMaterialData(tempFam, anchorBaseMaterial, anchorBulk_Strength, tempConcreteClass, printMethodCounter001);
                        if (projectData.Fire.enabled)
                            setFireVariables(printMethodCounter001);
                    }

                    // ValidateAnchor returns reason codes; the ETAG 020 overload takes the anchor
                    // and result data, while the ETAG 001 one takes the whole calculator and the
                    // real concrete class.
                    if (tempFam.Assessment.Contains("ETAG 020"))
                        unsuitableReasonList = ValidateAnchor.StartValidateAnchor(projectData, E020calculateList[printMethodCounter].anchorData, E020calculateList[printMethodCounter].resultData, tempFam.Assessment);
                    else if (tempFam.Assessment.Contains("ETAG 001"))
                        unsuitableReasonList = ValidateAnchor.StartValidateAnchor(projectData, E001calculateList[printMethodCounter001], tempFam.Assessment, tempConcreteClass);

                    // An unsuitable anchor is not calculated; its reasons are stored as text in
                    // the calculator, and the view is built with the two-argument constructor.
                    if (unsuitableReasonList.Count != 0)
                    {
                        if (tempFam.Assessment.Contains("ETAG 020"))
                        {
                            PopulateUnsuitableReasonsList(tempFam, unsuitableReasonList, printMethodCounter);
                            ResultDataView currentView = new ResultDataView(tempFam, E020calculateList[printMethodCounter]);
                            resDataView.Add(currentView);
                            printMethodCounter += 1;
                        }
                        else if (tempFam.Assessment.Contains("ETAG 001"))
                        {
                            PopulateUnsuitableReasonsList(tempFam, unsuitableReasonList, printMethodCounter001);
                            ResultDataView currentView = new ResultDataView(tempFam, E001calculateList[printMethodCounter001]);
                            resDataView.Add(currentView);
                            printMethodCounter001 += 1;
                        }
                    }
                    else if (tempFam.Assessment.Contains("ETAG 020"))
                    {
                        // StartCalc's result picks the view. A value above 1 uses the same short
                        // constructor as an unsuitable anchor, and any other value uses the full
                        // constructor, which also takes the project and the database file path.
                        // Example: 2 gives the short view, and 0 or 1 the full one.
                        int calcResult = E020calculateList[printMethodCounter].StartCalc(@"zaldetix");
                        if (projectData.Fire.enabled)
                            setRealData(tempConcreteClass, printMethodCounter001);
                        ResultDataView currentView;
                        if (calcResult > 1)
                            currentView = new ResultDataView(tempFam, E020calculateList[printMethodCounter]);
                        else
                            currentView = new ResultDataView(projectData, tempFam, E020calculateList[printMethodCounter], calcResult, mdbData.filepath);
                        resDataView.Add(currentView);
                        // Writes this calculator's verification data to the trace file in debug
                        // mode; outside debug it only records the calculator in the calculate
                        // field.
                        PrintTextOutput(E020calculateList[printMethodCounter]);
                        printMethodCounter += 1;
                    }
                    else if (tempFam.Assessment.Contains("ETAG 001"))
                    {
                        // The prestressed flag chosen before the loop is passed to every ETAG 001
                        // calculation.
                        int calcResult = E001calculateList[printMethodCounter001].StartCalc(@"zaldetix", prestressed);
                        // After StartCalc, the real concrete class is written into the
                        // calculator's project copy, so the view built next carries the user's
                        // class.
                        if (projectData.Fire.enabled)
                            setRealData(tempConcreteClass, printMethodCounter001);
                        // Unlike the ETAG 020 branch, the full view is built for any StartCalc
                        // result.
                        ResultDataView currentView = new ResultDataView(projectData, tempFam, E001calculateList[printMethodCounter001], calcResult, mdbData.filepath);
                        resDataView.Add(currentView);
                        printMethodCounter001 += 1;
                    }
                }
                catch (Exception ex)
                {
                    // The class is put back before returning; the finally block also runs and does
                    // the same.
                    if (projectData.Fire.enabled)
                        projectData.material.concreteClass = tempConcreteClass;

                    // In debug mode the full exception text is shown and the trace file is closed,
                    // so what was written so far is flushed; otherwise only a generic message
                    // appears.
                    if (isDebug)
                    {
                        MessageBox.Show(ex.ToString());
                        tw.Close();
                    }
                    else
                        MessageBox.Show("Calculation error");

                    return false;
                }
                finally
                {
                    // INFO: Restore fire variables
                    if (projectData.Fire.enabled)
                        projectData.material.concreteClass = tempConcreteClass;
                }
            }

            // Puts the real class back for the caller after the loop, which also covers a run in
            // which the loop handled no assortment.
            if (projectData.Fire.enabled)
                projectData.material.concreteClass = tempConcreteClass;
            
            // Closing the writer flushes the trace file.
            if (isDebug)
                tw.Close();

            // True means the loop finished, not that any anchor is suitable; results, including
            // unsuitable ones, are in resDataView.
            return true;
        }

        /// <summary>
        /// Narrows allFamilies, allAnchors and allAssortments to what AnchorsFilter keeps. The
        /// parameters have the same names as static fields and are filled from them, and the
        /// results are written back to the static lists. Families keep the order of the filter
        /// result, while anchors and assortments keep the order of the sorted lists.
        /// </summary>
        private static void filterManager(Project.Base projectData, ZALDETIXData mdbData)
        {
            List<Family> tempFamily = new List<Family>();
            List<Anchor> tempAnchors = new List<Anchor>();
            List<Assortment> tempAssortments = new List<Assortment>();
            // With a size filter, only anchors returned by the filter are kept. Without one, every
            // anchor of a kept family is kept.
            List<int> usedAnchors = new List<int>();

            // The filter result carries a family list and, when a size filter applies, an anchor
            // list.
            AnchorsFilter.FilterResult filter_results = AnchorsFilter.filter_family(projectData.Filter, allFamilies, allAnchors, true);

            // Anchor-level narrowing needs both a size entry in the filter and a non-null anchor
            // list; otherwise only the family filter applies.
            if (projectData.Filter.Size.Count > 0 && filter_results.Anchor != null)
            {
                foreach (Anchor ah in filter_results.Anchor)
                {
                    usedAnchors.Add(ah.ID);
                }
            }

            // tempFamily is a new list, so the filter result's own list is not changed by the
            // steps below.
            tempFamily.AddRange(filter_results.Family);
            foreach (Family familie in tempFamily)
            {
                List<Anchor> myNewTempAnchors = new List<Anchor>();

                // Example: a kept family with anchors 70, 71 and 72 and a size filter that
                // returned anchor 71 keeps only anchor 71 and its assortments.
                if (projectData.Filter.Size.Count > 0 && filter_results.Anchor != null)
                    myNewTempAnchors.AddRange(allAnchors.Where(x => familie.ID == x.FamilyID).Where(x => usedAnchors.Contains(x.ID)));
                else
                    myNewTempAnchors.AddRange(allAnchors.Where(x => familie.ID == x.FamilyID));

                foreach (var anc in myNewTempAnchors)
                {
                    // Assortments are appended per kept anchor; if a family appeared twice in the
                    // filter result, its anchors and assortments would be added twice.
                    tempAssortments.AddRange(allAssortments.Where(x => x.AnchorID == anc.ID));
                    tempAnchors.Add(anc);
                }
            }

            // Writing back to the static fields means setupProgressBar and DoCalculation's loop
            // see only the narrowed lists.
            allFamilies = tempFamily;
            allAssortments = tempAssortments;
            allAnchors = tempAnchors;
        }

        /// <summary>
        /// Replaces the calculator's reason list with one text per code, each followed by a space.
        /// cont must be the counter that matches the family's assessment, because it indexes the
        /// ETAG 020 or the ETAG 001 list accordingly.
        /// </summary>
        private static void PopulateUnsuitableReasonsList(Family family, List<int> validate, int cont)
        {
            
            if (family.Assessment.Contains("ETAG 020"))
            {
                E020calculateList[cont].resultData.unsuitableReasonList.Clear();
                foreach (int j in validate)
                {
                    E020calculateList[cont].resultData.unsuitableReasonList.Add(Helper.Helper.getWords(j.ToString()) + " ");
                }
            }
            else if (family.Assessment.Contains("ETAG 001"))
            {
                E001calculateList[cont].finalData.unsuitableReasonList.Clear();
                foreach (int j in validate)
                {
                    E001calculateList[cont].finalData.unsuitableReasonList.Add(Helper.Helper.getWords(j.ToString()) + " ");
                }
            }
        }

        /// <summary>
        /// Builds a single message with one line per code, each starting with "- " followed by the
        /// code's text from Helper.getWords. Example: codes 4 and 9 give two lines in one message
        /// box. An empty list shows nothing.
        /// </summary>
        public static void DisplayErrorMessage(List<int> errorList)
        {
            if (errorList.Count > 0)
            {
                string temp = "";
                for (int i = 0; i < errorList.Count; i++)
                {
                    temp += "- " + Helper.Helper.getWords(errorList[i].ToString()) + "\n";
                }
                MessageBox.Show(temp);
            }
        }

        /// <summary>
        /// With Minimum 0 and Maximum equal to the filtered assortment count, one increment per
        /// assortment fills the bar when no assortment is skipped.
        /// </summary>
        private static void setupProgressBar()
        {
            progressBar.Maximum = allAssortments.Count;
            progressBar.Minimum = 0;
            progressBar.Value = 0;
        }

        /// <summary>
        /// Stores the calculator in calculate before printing, because PrintVerificationData and
        /// its helpers read that field rather than a parameter.
        /// </summary>
        private static void PrintTextOutput(MUF.Calculate.Calculate calc)
        {
            calculate = calc;
            if (isDebug)
            {
                PrintVerificationData();
            }
        }

        /// <summary>
        /// ETAG 001 counterpart: stores the calculator in calculate001, which
        /// Print001VerificationData and the method B and C printers read.
        /// </summary>
        private static void PrintTextOutput(MUF.ACP.Calculate.Calculate calc)
        {
            calculate001 = calc;
            if (isDebug)
            {
                Print001VerificationData();
            }
        }

        #region Text file Outputs
        /// <summary>
        /// methodB is checked first, so a calculator with both flags prints the method B block;
        /// with neither flag only two blank lines are written.
        /// </summary>
        private static void Print001VerificationData()
        {
            tw.WriteLine();
            if (calculate001.methodB)
            {
                PrintMethodBVerification();
            }
            else if (calculate001.methodC)
            {
                PrintMethodCVerification();
            }
            tw.WriteLine();
        }

        /// <summary>
        /// Without a lever arm it prints psic, fcrk under the frk label, and gammafrk; with a lever
        /// arm it prints the lever-arm steel values and frd. winningAnchorIndex picks the anchor
        /// whose vrksla value is shown.
        /// </summary>
        private static void PrintMethodCVerification()
        {
            tw.WriteLine("Method C verifications");
            tw.WriteLine();

            if (!projectData.support.hasLeverArm)
            {
                tw.WriteLine("\tpsic: " + calculate001.psic);
                tw.WriteLine("\tfrk: " + calculate001.fcrk);
                tw.WriteLine("\tgammaFrk: " + calculate001.gammafrk);
                tw.WriteLine();
            }
            else
            {
                if (calculate001.finalData.methodBVerifications.vrksla.Count > 0)
                {
                    tw.WriteLine("\tvrksla: " + calculate001.finalData.methodCVerifications.vrksla[calculate001.finalData.winningAnchorIndex]);
                }

                tw.WriteLine("\talphaM: " + calculate001.finalData.shearLeverSteelFailure.alpham);
                tw.WriteLine("\tm0rks: " + calculate001.finalData.shearLeverSteelFailure.m0rks);
                tw.WriteLine("\tfrd: " + calculate001.finalData.methodCVerifications.frd);
                tw.WriteLine("\tE1: " + calculate001.e1);
                tw.WriteLine("\ta3: " + calculate001.a3);
            }
        }

        /// <summary>
        /// Without a lever arm it also prints the tension n of the anchor found through the frame,
        /// beam, support and anchor indices recorded in finalData; with a lever arm it prints the
        /// lever-arm steel values. It then lists each concrete cone failure group.
        /// </summary>
        private static void PrintMethodBVerification()
        {
            tw.WriteLine("Method B verifications");
            tw.WriteLine();

            if (!projectData.support.hasLeverArm)
            {
                tw.WriteLine("\tpsic: " + calculate001.psic);
                tw.WriteLine("\tfrk: " + calculate001.frk);
                tw.WriteLine("\tgammaFrk: " + calculate001.gammafrk);
                // The four indices from finalData pick one anchor in framesList; each must be
                // within the range of its list, or indexing throws.
                tw.WriteLine("\tn: " + calculate001.framesList[calculate001.finalData.frameIndex].beams[calculate001.finalData.beamIndex].support[calculate001.finalData.supportIndex].anchors[calculate001.finalData.winningAnchorIndex].n);
                tw.WriteLine();
            }
            else
            {
                tw.WriteLine("\tLever arm data");
                tw.WriteLine("\talphaM: " + calculate001.finalData.shearLeverSteelFailure.alpham);
                tw.WriteLine("\tm0rks: " + calculate001.finalData.shearLeverSteelFailure.m0rks);
                tw.WriteLine("\tE1: " + calculate001.e1);
                tw.WriteLine("\ta3: " + calculate001.a3);
                if (calculate001.finalData.methodBVerifications.vrksla.Count > 0)
                {
                    tw.WriteLine("\tvrksla: " + calculate001.finalData.methodBVerifications.vrksla[calculate001.finalData.winningAnchorIndex]);
                }
                tw.WriteLine();
            }
            tw.WriteLine("\tConcrete cone failure group");
            tw.WriteLine();

            // Groups are numbered from 1 in the output, while the list is indexed from 0.
            for (int i = 0; i < calculate001.finalData.methodBVerifications.concreteConeFailureGroup.Count; i++)
            {
                tw.WriteLine("\t\tGroup ID: " + (i + 1).ToString());
                tw.WriteLine("\t\tAnchor ID: " + calculate001.finalData.methodBVerifications.concreteConeFailureGroup[i].anchorId);
                tw.WriteLine("\t\tf0rd: " + calculate001.finalData.methodBVerifications.concreteConeFailureGroup[i].TensConFailVal.f0rd);
                tw.WriteLine("\t\tfrd: " + calculate001.finalData.methodBVerifications.concreteConeFailureGroup[i].TensConFailVal.frd);
                tw.WriteLine("\t\tAcn: " + calculate001.finalData.methodBVerifications.concreteConeFailureGroup[i].TensConFailVal.acn);
                tw.WriteLine("\t\tpsisn: " + calculate001.finalData.methodBVerifications.concreteConeFailureGroup[i].TensConFailVal.psisn);
                tw.WriteLine("\t\tpsiren: " + calculate001.finalData.methodBVerifications.concreteConeFailureGroup[i].TensConFailVal.psiren);
                tw.WriteLine("\t\ta0cn: " + calculate001.finalData.methodBVerifications.concreteConeFailureGroup[i].TensConFailVal.a0cn);
            }
        }

        /// <summary>
        /// Material ID -1 prints the concrete failure modes, an ID of zero or more prints the
        /// other-material values, and any other ID prints neither. The multiple-use block is
        /// printed in all cases.
        /// </summary>
        private static void PrintVerificationData()
        {
            tw.WriteLine();

            if (calculate.anchorData.assessment.Contains("ETAG 020") && projectData.material.ID == -1)
            {
                tw.WriteLine(@"VERIFICATION ETAG20 CONCRETE family ID: " + calculate.anchorData.familyId);
                PrintTensionFailureExpansion();
                tw.WriteLine();
                PrintTensionPullOutFailure();
                tw.WriteLine();
                PrintTensionConcreteConeFailure();
                tw.WriteLine();
            }
            else if (calculate.anchorData.assessment.Contains("ETAG 020") && projectData.material.ID >= 0)
                PrintOtherBaseMaterials();

            PrintMultipleUseVerification();

            tw.WriteLine();
        }

        /// <summary>
        /// Reads only frame 0, beam 0 and support 0 of the result.
        /// </summary>
        private static void PrintMultipleUseVerification()
        {
            tw.WriteLine();
            tw.WriteLine("MULTIPLE USE VERIFICATION: ");
            tw.WriteLine("\tbetamultipleuse: " + calculate.resultData.frames[0].beams[0].support[0].betamultipleuse);
            tw.WriteLine("\ttension: " + calculate.resultData.frames[0].beams[0].support[0].tension);
        }

        /// <summary>
        /// Prints one beta value per anchor group of support 0, then the material values; Alphared
        /// is printed only without a lever arm, and the lever-arm inputs only with one.
        /// </summary>
        private static void PrintOtherBaseMaterials()
        {
            for (int i = 0; i < calculate.resultData.frames[0].beams[0].support[0].noConcreteBaseMaterial.anchorGroups.Count; i++)
                tw.WriteLine("\tBetanoconcrete: " + calculate.resultData.frames[0].beams[0].support[0].noConcreteBaseMaterial.anchorGroups[i].betanoconcrete);

            tw.WriteLine("\tgammamaterial: " + calculate.anchorData.gammamaterial);
            tw.WriteLine("\tfrd: " + calculate.resultData.frames[0].beams[0].support[0].frd);
            tw.WriteLine("\tfrk: " + calculate.anchorData.anchorBulk_Strenght.frk);
            if (!projectData.support.hasLeverArm)
                tw.WriteLine("\tAlphared: " + calculate.resultData.alphaRed);
            if (projectData.support.hasLeverArm)
            {
                tw.WriteLine("\ttfix: " + projectData.support.tfix);
                tw.WriteLine("\tDmortar: " + projectData.support.dmortar);
                tw.WriteLine("\tD: " + calculate.anchorData.D);
                tw.WriteLine("\tmrks: " + calculate.anchorData.mrks);
                tw.WriteLine("\tvrks: " + calculate.anchorData.vrks);
            }
            tw.WriteLine();
        }

        /// <summary>
        /// Reads anchor 0 of support 0 in frame 0; the column and zone numbers come from that same
        /// frame.
        /// </summary>
        private static void PrintTensionFailureExpansion()
        {
            tw.WriteLine(@"- Tension - failure of expansion element");
            tw.WriteLine("\tColumn: " + calculate.resultData.frames[0].GetColumnNumber() + " Zone: " + calculate.resultData.frames[0].GetZoneNumber());
            tw.WriteLine("\tBetansteel: " + calculate.resultData.frames[0].beams[0].support[0].anchors[0].betansteel);
            tw.WriteLine("\tgammaMS: " + calculate.anchorData.tensGammaMs);
            tw.WriteLine("\tnrks: " + calculate.anchorData.nrks);
            tw.WriteLine();
        }

        /// <summary>
        /// Same source as the expansion block: anchor 0 of support 0 in frame 0.
        /// </summary>
        private static void PrintTensionPullOutFailure()
        {
            tw.WriteLine(@"- Tension - pullout failure");
            tw.WriteLine("\tColumn: " + calculate.resultData.frames[0].GetColumnNumber() + " Zone: " + calculate.resultData.frames[0].GetZoneNumber());
            tw.WriteLine("\tBetanpullout: " + calculate.resultData.frames[0].beams[0].support[0].anchors[0].betanpullout);
            tw.WriteLine("\tgammaMC: " + calculate.anchorData.tensGammaMc);
            tw.WriteLine("\tnrkp: " + calculate.anchorData.nrkp);
            tw.WriteLine();
        }

        private static void PrintTensionConcreteConeFailure()
        {
            tw.WriteLine(@"- Tension - concrete cone failure");

            // Evaluation builds only support 0, so every value is read from it; the winning fixing
            // point is a corner number, not a support index.
            for (int i = 0; i < calculate.resultData.frames[0].beams[0].support[0].concreteConeFailure.anchorGroups.Count; i++)
            {
                // cmin, ccrn and gammaMC come from the anchor data, so they repeat unchanged for
                // every group; only beta, psiedge and nrkcc differ from group to group.
                tw.WriteLine("Group: " + (i + 1));
                tw.WriteLine("\tBetancone: " + calculate.resultData.frames[0].beams[0].support[0].concreteConeFailure.anchorGroups[i].betanccone);
                tw.WriteLine("\tcmin: " + calculate.anchorData.cmin);
                tw.WriteLine("\tccrn: " + calculate.anchorData.ccrn);
                tw.WriteLine("\tgammaMC: " + calculate.anchorData.tensGammaMc);
                tw.WriteLine("\tpsiedge: " + calculate.resultData.frames[0].beams[0].support[0].concreteConeFailure.anchorGroups[i].psiedge);
                tw.WriteLine("\tnrkcc: " + calculate.resultData.frames[0].beams[0].support[0].concreteConeFailure.anchorGroups[i].nrkcc);
                tw.WriteLine();
            }
        }

        /// <summary>
        /// Sets calculate to the evaluated calculator so the support and anchor loops can read its
        /// frames; this runs once per debug run, before any assortment is handled. Edge distances
        /// print with "mm", while the per-support values print without a unit.
        /// </summary>
        private static void PrintProjectAndEvalData(MUF.Calculate.Calculate calc)
        {
            calculate = calc;
            tw.WriteLine("GENERIC DATA:");
            tw.WriteLine("Yg: " + projectData.safetyFactors.gammaG);
            tw.WriteLine("Yq: " + projectData.safetyFactors.gammaQ);
            tw.WriteLine();
            tw.WriteLine("INPUT DATA:");
            tw.WriteLine("- DESIGN DATA: ");
            tw.WriteLine("\tDesign case: " + projectData.designData.designCase);
            tw.WriteLine("\tAnchorage Points: " + projectData.designData.anchoragePoints);
            tw.WriteLine("- EDGES: ");
            tw.WriteLine("\tXn: " + projectData.designData.edgeXn + "mm");
            tw.WriteLine("\tXp: " + projectData.designData.edgeXp + "mm");
            tw.WriteLine("\tYn: " + projectData.designData.edgeYn + "mm");
            tw.WriteLine("\tYp: " + projectData.designData.edgeYp + "mm");
            tw.WriteLine("\tThickness: " + projectData.designData.H);
            tw.WriteLine("\tSpacing between supports: " + projectData.designData.s1 + " " + projectData.designData.s2 + "mm");
            tw.WriteLine("\tWeight: " + projectData.designData.weight);
            tw.WriteLine("- MOST STRESSED SUPPORT DATA:");
            // One block per support of beam 0 in frame 0, numbered from 1.
            for (int i = 0; i < calculate.resultData.frames[0].beams[0].support.Count; i++)
            {
                tw.WriteLine("\tVertex of support: " + (i + 1));
                tw.WriteLine("\tXn: " + calculate.resultData.frames[0].beams[0].support[i].cxn);
                tw.WriteLine("\tXp: " + calculate.resultData.frames[0].beams[0].support[i].cxp);
                tw.WriteLine("\tYn: " + calculate.resultData.frames[0].beams[0].support[i].cyn);
                tw.WriteLine("\tYp: " + calculate.resultData.frames[0].beams[0].support[i].cyp);
            }
            tw.WriteLine("\tSupport type: " + projectData.support.type);
            tw.WriteLine("\tSpacing between anchors: " + projectData.support.s1 + " " + projectData.support.s2 + "mm");
            tw.WriteLine("\tPlate geometry: " + projectData.support.plateWidth + " x " + projectData.support.plateHeight + "mm");
            if (projectData.support.hasLeverArm)
            {
                tw.WriteLine("\tLEVER ARM");
                tw.WriteLine("\t\tTfix: " + projectData.support.tfix);
                tw.WriteLine("\t\tDmortar: " + projectData.support.dmortar);
            }
            else
                tw.WriteLine("\tNO LEVER ARM");
            tw.WriteLine("- BASE MATERIAL DATA: ");
            tw.WriteLine("\tCategory: " + projectData.material.category);

            // Concrete with a negative material ID is described by its class string; every other
            // case is described by its material, strength class and joint values.
            if (projectData.material.category == Project.Category.Concrete && projectData.material.ID < 0)
                tw.WriteLine("\tConcrete class" + projectData.material.concreteClass);
            else
            {
                tw.WriteLine("\tMaterial ID: " + projectData.material.ID);
                tw.WriteLine("\tStrenght class ID: " + projectData.material.classID);
                tw.WriteLine("\tJoints type: " + projectData.material.joints_type);
                tw.WriteLine("\tJoints visibility: " + projectData.material.jointsVisibility);
            }
            tw.WriteLine("\tLong term temp: " + projectData.material.longTermTemp);
            tw.WriteLine("\tShort term temp: " + projectData.material.shortTermTemp);
            tw.WriteLine("ANCHORS DATA:");
            // Anchors are numbered from 1 within each support, and the support's tributary area is
            // repeated on every anchor's lines.
            for (int i = 0; i < calculate.resultData.frames[0].beams[0].support.Count; i++)
            {
                for (int j = 0; j < calculate.resultData.frames[0].beams[0].support[i].anchors.Count; j++)
                {
                    tw.WriteLine("\tPosition of anchor " + (j + 1) + ": " + calculate.resultData.frames[0].beams[0].support[i].anchors[j].getX() + ", " + calculate.resultData.frames[0].beams[0].support[i].anchors[j].getY());
                    tw.WriteLine("\tTension on anchor " + (j + 1) + ": " + calculate.resultData.frames[0].beams[0].support[i].anchors[j].n);
                    tw.WriteLine("\tTributary area " + calculate.resultData.frames[0].beams[0].support[i].loadsArea);
                }
            }
        }
        #endregion

        #region Data populate for Calculate class E020
        /// <summary>
        /// Populate anchorData from mdb values, for calculation
        /// </summary>
        private static void PopulateAnchorData(Family family, List<AnchorBaseMaterial> anchorBaseMaterials, List<AnchorBulk_Strenght> anchorBulk_Strength, int cont)
        {
            // Base-material data is filled first; PopulateCalcAnchor then sets hmin again for
            // concrete with a negative ID, so its value is the one kept.
            AnchorBaseMaterialData(family, projectData, anchorBaseMaterials, anchorBulk_Strength, cont);
            PopulateCalcAnchor(family, projectData, anchorBaseMaterials, anchorBulk_Strength, cont);
        }

        /// <summary>
        /// Populate calc anchor data, for calculation
        /// </summary>
        private static void PopulateCalcAnchor(Family family, Project.Base projectData, List<AnchorBaseMaterial> anchorBaseMaterial, List<AnchorBulk_Strenght> anchorBulk_Strenght, int cont)
        {
            E020calculateList[cont].anchorData.assortment = new MUF.Calculate.AssortmentData(family);

            if (projectData.material.category == Project.Category.Concrete && projectData.material.ID < 0)
            {
                if (projectData.material.concreteClass.Equals("C12/15"))
                {
                    E020calculateList[cont].anchorData.tensGammaMc = Decimal.ToDouble(family.Anchor.C1215GammaMc);
                    E020calculateList[cont].anchorData.ccrn = Decimal.ToDouble(family.Anchor.CcrN_C1215);
                    E020calculateList[cont].anchorData.smin = Decimal.ToDouble(family.Anchor.SminC1215);
                    E020calculateList[cont].anchorData.cmin = Decimal.ToDouble(family.Anchor.Cmin);
                    E020calculateList[cont].anchorData.hmin = Decimal.ToDouble(family.Anchor.HminC1215);

                }
                else
                {
                    E020calculateList[cont].anchorData.tensGammaMc = Decimal.ToDouble(family.Anchor.C1620GammaMc);
                    E020calculateList[cont].anchorData.ccrn = Decimal.ToDouble(family.Anchor.CcrN_C1620);
                    E020calculateList[cont].anchorData.smin = Decimal.ToDouble(family.Anchor.SminC1620);
                    E020calculateList[cont].anchorData.cmin = Decimal.ToDouble(family.Anchor.CminC1620);
                    E020calculateList[cont].anchorData.hmin = Decimal.ToDouble(family.Anchor.HminC1620);
                }
                E020calculateList[cont].anchorData.shearGammaMs = Decimal.ToDouble(family.Anchor.ShearGammaMs);
                E020calculateList[cont].anchorData.gammaMc = Decimal.ToDouble(family.Anchor.GammaMc);
                // nrkp depends on the temperature range as well as on the class; see SetNrkp.
                E020calculateList[cont].anchorData.nrkp = SetNrkp(family, cont);
                E020calculateList[cont].anchorData.tensGammaMs = Decimal.ToDouble(family.Anchor.TensGammaMs);
                E020calculateList[cont].anchorData.nrks = Decimal.ToDouble(family.Anchor.TensNrks);
                E020calculateList[cont].anchorData.vrks = Decimal.ToDouble(family.Anchor.ShearVrks);
                E020calculateList[cont].anchorData.mrks = Decimal.ToDouble(family.Anchor.MRks);
            }
            else
            {
                E020calculateList[cont].anchorData.dnom = Decimal.ToDouble(family.Anchor.Dnom);
                E020calculateList[cont].anchorData.hnom = Decimal.ToDouble(family.Anchor.Hnom);
                E020calculateList[cont].anchorData.gammaMs = Decimal.ToDouble(family.Anchor.GammaMs);
            }
            E020calculateList[cont].anchorData.tfix = Decimal.ToDouble(family.Anchor.Assortment.Tfix);
            E020calculateList[cont].anchorData.tfixmin = Decimal.ToDouble(family.Anchor.Assortment.Tfixmin);
            E020calculateList[cont].anchorData.tfixmax = Decimal.ToDouble(family.Anchor.Assortment.Tfixmax);
            E020calculateList[cont].anchorData.assessment = family.Assessment;
            E020calculateList[cont].anchorData.D = Decimal.ToDouble(family.Anchor.D);
            E020calculateList[cont].anchorData.dv = Decimal.ToDouble(family.Anchor.Dv);
        }

        /// <summary>
        /// Maps the temperature key from PopulateTempList to the matching T1 to T5 column. Example:
        /// class C12/15 with key 2 returns C1215T2. For C12/15, a key of 0 returns 0 and -1 returns
        /// -1; for any other class, every key outside 1 to 5 returns -1.
        /// </summary>
        private static double SetNrkp(Family family, int cont)
        {
            if (projectData.material.concreteClass.Equals("C12/15"))
            {
                switch (PopulateTempList(family, cont))
                {
                    case -1:
                        return -1;
                    case 1:
                        return Decimal.ToDouble(family.Anchor.C1215T1);
                    case 2:
                        return Decimal.ToDouble(family.Anchor.C1215T2);
                    case 3:
                        return Decimal.ToDouble(family.Anchor.C1215T3);
                    case 4:
                        return Decimal.ToDouble(family.Anchor.C1215T4);
                    case 5:
                        return Decimal.ToDouble(family.Anchor.C1215T5);
                    default: // 0
                        return 0;
                }
            }
            else
            {
                switch (PopulateTempList(family, cont))
                {
                    case 1:
                        return Decimal.ToDouble(family.Anchor.C1620T1);
                    case 2:
                        return Decimal.ToDouble(family.Anchor.C1620T2);
                    case 3:
                        return Decimal.ToDouble(family.Anchor.C1620T3);
                    case 4:
                        return Decimal.ToDouble(family.Anchor.C1620T4);
                    case 5:
                        return Decimal.ToDouble(family.Anchor.C1620T5);
                    default: //-1
                        return -1;
                }
            }
        }

        /// <summary>
        /// Populate anchorBaseMaterial data, for calculation
        /// </summary>
        private static void AnchorBaseMaterialData(Family family, Project.Base projectData, List<AnchorBaseMaterial> anchorBaseMaterial, List<AnchorBulk_Strenght> anchorBulk_Strenght, int cont)
        {
            if (projectData.material.category == Project.Category.Concrete && projectData.material.ID < 0)
            {
                GetConcrete(family, projectData.material.concreteClass, cont);

                if (projectData.material.category == Project.Category.Concrete && projectData.material.ID == -1)
                {
                    E020calculateList[cont].anchorData.C1215 = family.C1215;
                    E020calculateList[cont].anchorData.C1620 = family.C1620;
                    E020calculateList[cont].anchorData.C2025 = family.C2025;
                    // For C12/15, hmin is 0 when the family is not flagged for that class.
                    if (projectData.material.concreteClass.Equals("C12/15"))
                    {
                        if (E020calculateList[cont].anchorData.C1215)
                            E020calculateList[cont].anchorData.hmin = Decimal.ToDouble(family.Anchor.HminC1215);
                        else
                            E020calculateList[cont].anchorData.hmin = 0;
                    }
                    else
                        E020calculateList[cont].anchorData.hmin = Decimal.ToDouble(family.Anchor.HminC1620);
                }
            }
            else
            {
                // anchorBaseMaterial holds only enabled rows of this anchor, so a disabled row
                // counts as missing.
                AnchorBaseMaterial tempAnchorBaseMaterial = anchorBaseMaterial.Find(x => x.MaterialID == projectData.material.ID);
                if (tempAnchorBaseMaterial != null)
                {
                    E020calculateList[cont].anchorData.anchorBaseMaterial = new MUF.Calculate.AnchorBaseMaterialData();
                    PopulateCalcAnchorBaseMaterial(tempAnchorBaseMaterial, cont);
                }
                else
                    E020calculateList[cont].anchorData.anchorBaseMaterial = null;

                AnchorBulk_Strenght bulkStrenght =
                    anchorBulk_Strenght.Find(x => x.BaseMaterialID == projectData.material.ID);
                if (bulkStrenght != null)
                {
                    // The bulk-strength object is built from the row first;
                    // PopulateAnchorBulk_Strenght then sets frk on it from the temperature range.
                    E020calculateList[cont].anchorData.anchorBulk_Strenght = new MUF.Calculate.AnchorBulk_StrenghtData(bulkStrenght);
                    PopulateAnchorBulk_Strenght(bulkStrenght, family, cont);
                }
                else
                    E020calculateList[cont].anchorData.anchorBulk_Strenght = null;
            }
        }

        /// <summary>
        /// Populate calc anchorBaseMaterial data, for calculation
        /// </summary>
        private static void PopulateCalcAnchorBaseMaterial(AnchorBaseMaterial anchorBaseMaterial, int cont)
        {

            E020calculateList[cont].anchorData.anchorBaseMaterial.anchorID = anchorBaseMaterial.AnchorID;
            E020calculateList[cont].anchorData.anchorBaseMaterial.materialID = anchorBaseMaterial.MaterialID;

            E020calculateList[cont].anchorData.anchorBaseMaterial.hmin = Decimal.ToDouble(anchorBaseMaterial.Hmin);
            E020calculateList[cont].anchorData.anchorBaseMaterial.cmin = Decimal.ToDouble(anchorBaseMaterial.Cmin);
            if (projectData.material.category == Project.Category.Concrete)
            {
                E020calculateList[cont].anchorData.anchorBaseMaterial.gsmin1 = E020calculateList[cont].anchorData.anchorBaseMaterial.gsmin2 = Decimal.ToDouble(anchorBaseMaterial.SminAg);
                E020calculateList[cont].anchorData.anchorBaseMaterial.smin1 = E020calculateList[cont].anchorData.anchorBaseMaterial.smin2 = Decimal.ToDouble(anchorBaseMaterial.Smin);
            }
            else
            {
                E020calculateList[cont].anchorData.anchorBaseMaterial.gsmin1 = Decimal.ToDouble(anchorBaseMaterial.Smin1ag);
                E020calculateList[cont].anchorData.anchorBaseMaterial.gsmin2 = Decimal.ToDouble(anchorBaseMaterial.Smin2ag);
                E020calculateList[cont].anchorData.anchorBaseMaterial.smin1 = Decimal.ToDouble(anchorBaseMaterial.Smin1fe);
                E020calculateList[cont].anchorData.anchorBaseMaterial.smin2 = Decimal.ToDouble(anchorBaseMaterial.Smin2fe);
            }
        }

        /// <summary>
        /// Populate anchorBulk_Strenght data, for calculation
        /// </summary>
        private static void PopulateAnchorBulk_Strenght(AnchorBulk_Strenght anchorBulk_StrenghtData, Family family, int cont)
        {
            switch (PopulateTempList(family, cont))
            {
                case -1:
                    E020calculateList[cont].anchorData.anchorBulk_Strenght.frk = -1;
                    break;
                case 1:
                    E020calculateList[cont].anchorData.anchorBulk_Strenght.frk = Decimal.ToDouble(anchorBulk_StrenghtData.FrkT1);
                    break;
                case 2:
                    E020calculateList[cont].anchorData.anchorBulk_Strenght.frk = Decimal.ToDouble(anchorBulk_StrenghtData.FrkT2);
                    break;
                case 3:
                    E020calculateList[cont].anchorData.anchorBulk_Strenght.frk = Decimal.ToDouble(anchorBulk_StrenghtData.FrkT3);
                    break;
                case 4:
                    E020calculateList[cont].anchorData.anchorBulk_Strenght.frk = Decimal.ToDouble(anchorBulk_StrenghtData.FrkT4);
                    break;
                case 5:
                    E020calculateList[cont].anchorData.anchorBulk_Strenght.frk = Decimal.ToDouble(anchorBulk_StrenghtData.FrkT5);
                    break;
                default: //0
                    E020calculateList[cont].anchorData.anchorBulk_Strenght.frk = 0;
                    break;
            }
        }

        /// <summary>
        /// Loads this family's temperature rows and sorts them by long-term limit, highest first.
        /// It returns the TempKey of the last row whose long-term and short-term limits both cover
        /// the project's temperatures, or -1. Example: rows (80, 120, key 1), (50, 80, key 2) and
        /// (24, 40, key 3) with project values 40 and 60: rows 0 and 1 cover and row 2 does not, so
        /// key 2 is returned.
        /// </summary>
        private static int PopulateTempList(Family family, int cont)
        {
            int result = -1;
            E020calculateList[cont].anchorData.temps.Clear();
            // FindAll returns a new list, so the sort below reorders only this copy and not
            // mdbData.temperatures.
            E020calculateList[cont].anchorData.temps = mdbData.temperatures.FindAll(x => x.FamilyID == family.ID);
            if (E020calculateList[cont].anchorData.temps.Count < 1)
                return -1;

            TemperatureOrder(cont);

            double tempLong = projectData.material.longTermTemp;
            double tempShort = projectData.material.shortTermTemp;
            // Because the list runs from the highest to the lowest long-term limit, keeping the
            // last match picks the covering row with the lowest long-term limit.
            for (int i = 0; i < E020calculateList[cont].anchorData.temps.Count; i++)
            {
                if (tempLong <= E020calculateList[cont].anchorData.temps[i].LongTerm && tempShort <= E020calculateList[cont].anchorData.temps[i].ShortTerm)
                    result = i;
            }

            if (result < 0)
                return -1;
            else
                return E020calculateList[cont].anchorData.temps[result].TempKey;
        }

        /// <summary>
        /// Bubble sort, descending by LongTerm. The strict comparison leaves rows with equal limits
        /// in their order, and a list with fewer than two rows ends after one pass with no swap.
        /// </summary>
        private static void TemperatureOrder(int cont)
        {
            bool swapped = true;
            Temperature temp;
            while (swapped)
            {
                swapped = false;
                for (int i = 0; i < E020calculateList[cont].anchorData.temps.Count - 1; i++)
                {
                    if (E020calculateList[cont].anchorData.temps[i].LongTerm < E020calculateList[cont].anchorData.temps[i + 1].LongTerm)
                    {
                        temp = E020calculateList[cont].anchorData.temps[i];
                        E020calculateList[cont].anchorData.temps[i] = E020calculateList[cont].anchorData.temps[i + 1];
                        E020calculateList[cont].anchorData.temps[i + 1] = temp;
                        swapped = true;
                    }
                }
            }
        }

        /// <summary>
        /// Splits a known class name into cylinder and cube strength; for example, C25/30 gives 25
        /// and 30. Any class not listed gives 0 for both.
        /// </summary>
        private static void GetConcrete(Family family, string concreteClass, int cont)
        {
            switch (concreteClass)
            {
                case "C12/15":
                    E020calculateList[cont].anchorData.fck = 12;
                    E020calculateList[cont].anchorData.fckcube = 15;
                    break;
                case "C16/20":
                    E020calculateList[cont].anchorData.fck = 16;
                    E020calculateList[cont].anchorData.fckcube = 20;
                    break;
                case "C20/25":
                    E020calculateList[cont].anchorData.fck = 20;
                    E020calculateList[cont].anchorData.fckcube = 25;
                    break;
                case "C25/30":
                    E020calculateList[cont].anchorData.fck = 25;
                    E020calculateList[cont].anchorData.fckcube = 30;
                    break;
                case "C30/37":
                    E020calculateList[cont].anchorData.fck = 30;
                    E020calculateList[cont].anchorData.fckcube = 37;
                    break;
                case "C35/45":
                    E020calculateList[cont].anchorData.fck = 35;
                    E020calculateList[cont].anchorData.fckcube = 45;
                    break;
                case "C40/50":
                    E020calculateList[cont].anchorData.fck = 40;
                    E020calculateList[cont].anchorData.fckcube = 50;
                    break;
                case "C45/55":
                    E020calculateList[cont].anchorData.fck = 45;
                    E020calculateList[cont].anchorData.fckcube = 55;
                    break;
                case "C50/60":
                    E020calculateList[cont].anchorData.fck = 50;
                    E020calculateList[cont].anchorData.fckcube = 60;
                    break;
                default:
                    E020calculateList[cont].anchorData.fck = 0;
                    E020calculateList[cont].anchorData.fckcube = 0;
                    break;
            }
        }

        /// <summary>
        /// Populate calculation project data for E020
        /// </summary>
        private static void PopulateCalculationProjectData(int cont)
        {
            E020calculateList[cont].projectData.safetyFactors.gammaG = projectData.safetyFactors.gammaG;
            E020calculateList[cont].projectData.safetyFactors.gammaQ = projectData.safetyFactors.gammaQ;
            E020calculateList[cont].projectData.material.jointsType = projectData.material.joints_type.ToString();
            E020calculateList[cont].projectData.material.jointsVisibility = projectData.material.jointsVisibility;
            E020calculateList[cont].projectData.material.materialID = projectData.material.ID;

            E020calculateList[cont].projectData.material.Thickness = projectData.designData.H;

            E020calculateList[cont].projectData.columnList.Add(new MUF.Calculate.CalcColumn());
            E020calculateList[cont].projectData.columnList[0].zoneList.Add(new MUF.Calculate.CalcZone());
            // Only the first design spacing, s1, goes to the zone.
            E020calculateList[cont].projectData.columnList[0].zoneList[0].supportSpacing = projectData.designData.s1;

            E020calculateList[cont].projectData.columnList[0].zoneList[0].supportDmortar = projectData.support.dmortar;
            E020calculateList[cont].projectData.columnList[0].zoneList[0].supportLeverArm = projectData.support.hasLeverArm;
            E020calculateList[cont].projectData.columnList[0].zoneList[0].supportTfix = projectData.support.tfix;
        }

        /// <summary>
        /// Populate calculation project data for E001
        /// </summary>
        private static void PopulateACPCalculationProjectData(int cont)
        {
            E001calculateList[cont].projectData.safetyFactors.gammaG = projectData.safetyFactors.gammaG;
            E001calculateList[cont].projectData.safetyFactors.gammaQ = projectData.safetyFactors.gammaQ;
            E001calculateList[cont].projectData.material.jointsType = projectData.material.joints_type.ToString();
            E001calculateList[cont].projectData.material.jointsVisibility = projectData.material.jointsVisibility;
            E001calculateList[cont].projectData.material.materialID = projectData.material.ID;

            E001calculateList[cont].projectData.material.Thickness = projectData.designData.H;

            E001calculateList[cont].projectData.columnList.Add(new MUF.Calculate.CalcColumn());
            E001calculateList[cont].projectData.columnList[0].zoneList.Add(new MUF.Calculate.CalcZone());
            E001calculateList[cont].projectData.columnList[0].zoneList[0].supportSpacing = projectData.designData.s1;

            E001calculateList[cont].projectData.columnList[0].zoneList[0].supportDmortar = projectData.support.dmortar;
            E001calculateList[cont].projectData.columnList[0].zoneList[0].supportLeverArm = projectData.support.hasLeverArm;
            E001calculateList[cont].projectData.columnList[0].zoneList[0].supportTfix = projectData.support.tfix;

            if (projectData.Fire.enabled)
            {
                E001calculateList[cont].localAcpProject.Fire.enabled = true;
                E001calculateList[cont].localAcpProject.Fire.duration = projectData.Fire.duration;
                E001calculateList[cont].localAcpProject.Fire.nSideExposed = projectData.Fire.nSideExposed;
            }

        }
        #endregion

        #region Data populate for Calculate class E001
        /// <summary>
        /// For concrete with a negative ID, sets the class on the calculator's project copy and
        /// decides material fire suitability. For other materials it reads the matching
        /// base-material and bulk-strength rows, handles fire, and sets characteristic distances
        /// for method A concrete. Method A families are marked cracked at the end in either case.
        /// </summary>
        private static void PopulateACPMaterialData(Family family, List<AnchorBaseMaterial> anchorBaseMaterial, List<AnchorBulk_Strenght> anchorBulk_Strenght, string realConcreteClass, int cont)
        {
            if (projectData.material.category == Project.Category.Concrete && projectData.material.ID < 0)
            {
                // This is whatever class the project holds at this point, which is the substitute
                // while fire mode has replaced it; setRealData writes the real class back after
                // the calculation.
                E001calculateList[cont].localAcpProject.Concrete.Quality = projectData.material.concreteClass;
                E001calculateList[cont].C1215 = family.C1215;
                E001calculateList[cont].C1620 = family.C1620;
                E001calculateList[cont].C2025 = family.C2025;

                // Fire suitability here needs an anchor suited for fire, C2025 fire approval and a
                // real class other than C12/15 and C16/20. Example: a real class of C16/20 with
                // fire enabled gives false, even for an approved anchor.
                if (E001calculateList[cont].suitableForFire && family.Anchor.C2025FireApproved && !realConcreteClass.Equals("C12/15") && !realConcreteClass.Equals("C16/20"))
                {
                    E001calculateList[cont].localAcpProject.Concrete.Cracked = true;
                    E001calculateList[cont].materialSuitableForFire = true;
                }
                else
                    E001calculateList[cont].materialSuitableForFire = false;
            }
            else
            {
                AnchorBaseMaterial tempAnchorBaseMaterial = anchorBaseMaterial.Find(x => x.MaterialID ==
                    projectData.material.ID);
                if (tempAnchorBaseMaterial != null)
                {
                    E001calculateList[cont].anchorBaseMaterial = new MUF.Calculate.AnchorBaseMaterialData();
                    PopulateACPAnchorBaseMaterial(tempAnchorBaseMaterial, cont);
                }
                else
                    E001calculateList[cont].anchorBaseMaterial = null;

                AnchorBulk_Strenght bulkStrenghts = anchorBulk_Strenght.Find(x => x.BaseMaterialID == projectData.material.ID);
                if (bulkStrenghts != null)
                {
                    E001calculateList[cont].anchorBulk_Strenght = new MUF.Calculate.AnchorBulk_StrenghtData(bulkStrenghts);
                    // Mechanical anchors take F0Rk and the strengths straight from the row; other
                    // anchors go through the temperature lookup.
                    if (family.AnchorType.Contains("Mechanical"))
                    {
                        E001calculateList[cont].frk = Decimal.ToDouble(bulkStrenghts.F0Rk);
                        // Reads the two digits after the first character and the two after the
                        // slash; for example, "C20/25" gives 20 and 25. A string too short or
                        // without digits at those places makes Substring or Parse throw, which
                        // DoCalculation's catch turns into a failed run.
                        E001calculateList[cont].fck = Double.Parse(bulkStrenghts.StrenghtClass.Substring(1, 2));
                        E001calculateList[cont].fckcube = Double.Parse(bulkStrenghts.StrenghtClass.Substring(4, 2));
                        E001calculateList[cont].gammafrk = Decimal.ToDouble(bulkStrenghts.GammaMc);
                    }
                    else
                        PopulateACPAnchorBulk_Strenght(bulkStrenghts, family, cont);
                }
                else
                    E001calculateList[cont].anchorBulk_Strenght = null;


                // For a fire-suited anchor, the calculator's class is fixed to cracked C20/25. The
                // material counts as suitable only if both rows exist and both are fire approved,
                // and only then are its fire values copied.
                if (E001calculateList[cont].suitableForFire)
                {
                    E001calculateList[cont].localAcpProject.Concrete.Quality = "C20/25";
                    E001calculateList[cont].localAcpProject.Concrete.Cracked = true;

                    if (tempAnchorBaseMaterial != null && tempAnchorBaseMaterial.FireApproved && bulkStrenghts != null && bulkStrenghts.FireApproved)
                    {
                        E001calculateList[cont].materialSuitableForFire = true;
                        GetDataFromMaterialWithFire(tempAnchorBaseMaterial, bulkStrenghts, cont);
                    }
                    else
                        E001calculateList[cont].materialSuitableForFire = false;
                }


                // This runs after the fire block, so for method A families in concrete its sccr
                // and cccr replace the ones GetDataFromMaterialWithFire has just set.
                if (tempAnchorBaseMaterial != null && bulkStrenghts != null)
                {
                    if ((projectData.material.category == Project.Category.Concrete &&
                    family.Assessment.Contains("ETAG 001") && family.DesignMethods.Contains("A")))
                    {
                        E001calculateList[cont].sccr = Decimal.ToDouble(tempAnchorBaseMaterial.PssScr);
                        E001calculateList[cont].cccr = Decimal.ToDouble(tempAnchorBaseMaterial.PssCcr);
                        E001calculateList[cont].fcrk = Decimal.ToDouble(bulkStrenghts.F0Rk);
                    }
                }

            }


            // Applies after both material branches.
            if (family.Assessment.Contains("ETAG 001") && family.DesignMethods.Contains("A"))
                E001calculateList[cont].localAcpProject.Concrete.Cracked = true;
        }

        /// <summary>
        /// Copies the material's fire distances and factors. frkfi is set only for durations of 30,
        /// 60, 90 or 120; any other duration leaves it unchanged.
        /// </summary>
        private static void GetDataFromMaterialWithFire(AnchorBaseMaterial ancBM, AnchorBulk_Strenght ancBS, int cont)
        {
            E001calculateList[cont].cccr = ancBM.Fire_Ccrfi;
            E001calculateList[cont].sccr = ancBM.Fire_Scrfi;
            E001calculateList[cont].scmin = ancBM.Fire_Smin;
            E001calculateList[cont].gammaMfi = ancBM.Fire_GammaMfi;
            E001calculateList[cont].gammainst = ancBM.Fire_Gammainst;

            if (projectData.Fire.duration == 30)
                E001calculateList[cont].frkfi = ancBS.Fire_FRkfiR30;

            if (projectData.Fire.duration == 60)
                E001calculateList[cont].frkfi = ancBS.Fire_FRkfiR60;

            if (projectData.Fire.duration == 90)
                E001calculateList[cont].frkfi = ancBS.Fire_FRkfiR90;

            if (projectData.Fire.duration == 120)
                E001calculateList[cont].frkfi = ancBS.Fire_FRkfiR120;
        }

        /// <summary>
        /// Same mapping as the ETAG 020 version, written to the ETAG 001 calculator's bulk-strength
        /// object: keys 1 to 5 pick FrkT1 to FrkT5, -1 gives -1, and anything else gives 0.
        /// </summary>
        private static void PopulateACPAnchorBulk_Strenght(AnchorBulk_Strenght anchorBulk_StrenghtData, Family family, int cont)
        {
            switch (PopulateACPTempList(family, cont))
            {
                case -1:
                    E001calculateList[cont].anchorBulk_Strenght.frk = -1;
                    break;
                case 1:
                    E001calculateList[cont].anchorBulk_Strenght.frk = Decimal.ToDouble(anchorBulk_StrenghtData.FrkT1);
                    break;
                case 2:
                    E001calculateList[cont].anchorBulk_Strenght.frk = Decimal.ToDouble(anchorBulk_StrenghtData.FrkT2);
                    break;
                case 3:
                    E001calculateList[cont].anchorBulk_Strenght.frk = Decimal.ToDouble(anchorBulk_StrenghtData.FrkT3);
                    break;
                case 4:
                    E001calculateList[cont].anchorBulk_Strenght.frk = Decimal.ToDouble(anchorBulk_StrenghtData.FrkT4);
                    break;
                case 5:
                    E001calculateList[cont].anchorBulk_Strenght.frk = Decimal.ToDouble(anchorBulk_StrenghtData.FrkT5);
                    break;
                default: //0
                    E001calculateList[cont].anchorBulk_Strenght.frk = 0;
                    break;
            }
        }

        /// <summary>
        /// Same search as PopulateTempList, but on the calculator's own temps list: sorted with the
        /// highest long-term limit first, the last covering row wins, and -1 is returned when none
        /// covers.
        /// </summary>
        private static int PopulateACPTempList(Family family, int cont)
        {
            int result = -1;
            E001calculateList[cont].temps.Clear();
            E001calculateList[cont].temps = mdbData.temperatures.FindAll(x => x.FamilyID == family.ID);
            if (E001calculateList[cont].temps.Count < 1)
                return -1;

            ACPTemperatureOrder(cont);

            double tempLong = projectData.material.longTermTemp;
            double tempShort = projectData.material.shortTermTemp;
            for (int i = 0; i < E001calculateList[cont].temps.Count; i++)
            {
                if (tempLong <= E001calculateList[cont].temps[i].LongTerm && tempShort <= E001calculateList[cont].temps[i].ShortTerm)
                    result = i;
            }

            if (result < 0)
                return -1;
            else
                return E001calculateList[cont].temps[result].TempKey;
        }

        /// <summary>
        /// Same descending bubble sort as TemperatureOrder, on the ETAG 001 calculator's list.
        /// </summary>
        private static void ACPTemperatureOrder(int cont)
        {
            bool swapped = true;
            Temperature temp;
            while (swapped)
            {
                swapped = false;
                for (int i = 0; i < E001calculateList[cont].temps.Count - 1; i++)
                {
                    if (E001calculateList[cont].temps[i].LongTerm < E001calculateList[cont].temps[i + 1].LongTerm)
                    {
                        temp = E001calculateList[cont].temps[i];
                        E001calculateList[cont].temps[i] = E001calculateList[cont].temps[i + 1];
                        E001calculateList[cont].temps[i + 1] = temp;
                        swapped = true;
                    }
                }
            }
        }

        /// <summary>
        /// Writes only for concrete with a database material ID of zero or more; for other
        /// categories the caller still creates the base-material object, but nothing here is set.
        /// </summary>
        private static void PopulateACPAnchorBaseMaterial(AnchorBaseMaterial AnchorBaseMaterial, int cont)
        {
            if (projectData.material.category == Project.Category.Concrete && projectData.material.ID >= 0)
            {
                E001calculateList[cont].cmin = Decimal.ToDouble(AnchorBaseMaterial.Cmin);
                E001calculateList[cont].smin = Decimal.ToDouble(AnchorBaseMaterial.Smin);
                E001calculateList[cont].scr = Decimal.ToDouble(AnchorBaseMaterial.PssScr);
                E001calculateList[cont].ccr = Decimal.ToDouble(AnchorBaseMaterial.PssCcr);
            }
        }

        /// <summary>
        /// Sets the design method flags, concrete strengths, resistances and geometry on the ETAG
        /// 001 calculator, then fire data when both the project and the family allow fire. It runs
        /// before PopulateACPMaterialData, whose values can replace some of those set here.
        /// </summary>
        private static void PopulateACPAnchorData(Family fam, int cont)
        {
            Anchor Anc = fam.Anchor;
            // "B" is tested first, so a family listing both B and C is treated as method B; a
            // family with neither is method A.
            if (fam.DesignMethods.Contains("B"))
                E001calculateList[cont].methodB = true;
            else if (fam.DesignMethods.Contains("C"))
                E001calculateList[cont].methodC = true;

            E001calculateList[cont].anchorType = fam.AnchorType;
            E001calculateList[cont].assortmentID = fam.Anchor.Assortment.ID;
            E001calculateList[cont].Diviation = 1.0;

            //ACP codes take this value as a default value
            SetConcreteClass(cont);

            // Method A: for concrete with a negative ID, the resistances, partial factors and
            // distances come from the family's A columns, with several fields receiving the same
            // value in pairs.
            if (!E001calculateList[cont].methodB && !E001calculateList[cont].methodC) // ETAG 001 Meth A
            {
                if (projectData.material.category == Project.Category.Concrete && projectData.material.ID < 0)
                {

                    E001calculateList[cont].vrks = Decimal.ToDouble(Anc.AVrks);
                    E001calculateList[cont].gammanrks = Decimal.ToDouble(Anc.AGammanrks);
                    E001calculateList[cont].gammanrkp = Decimal.ToDouble(Anc.AGammanrkp);
                    E001calculateList[cont].gammanrkc = Decimal.ToDouble(Anc.AGammanrkc);
                    E001calculateList[cont].gammavrks = Decimal.ToDouble(Anc.AGammavrks);
                    E001calculateList[cont].gammavrkc = Decimal.ToDouble(Anc.AGammavrkc);
                    E001calculateList[cont].gammavrkcp = Decimal.ToDouble(Anc.AGammavrkcp);
                    E001calculateList[cont].gammacrsp = Decimal.ToDouble(Anc.AGammacrsp);
                    E001calculateList[cont].nrks = Decimal.ToDouble(Anc.ANrks);
                    E001calculateList[cont].nrkp = Decimal.ToDouble(Anc.ANrkp);
                    // ncrkp starts equal to nrkp; in fire mode setFireVariables later sets both
                    // from nrkpfi.
                    E001calculateList[cont].ncrkp = E001calculateList[cont].nrkp;
                    E001calculateList[cont].k3 = Decimal.ToDouble(Anc.AK);
                    E001calculateList[cont].scrn = Decimal.ToDouble(Anc.AScrn);
                    E001calculateList[cont].ccrn = Decimal.ToDouble(Anc.ACcrn);
                    E001calculateList[cont].scrsp = Decimal.ToDouble(Anc.AScrsp);
                    E001calculateList[cont].ccrsp = Decimal.ToDouble(Anc.ACcrsp);
                    E001calculateList[cont].lf = Decimal.ToDouble(Anc.Alf);
                    E001calculateList[cont].psic3037 = E001calculateList[cont].psic3037c = Decimal.ToDouble(Anc.AC3037);
                    E001calculateList[cont].psic4050 = E001calculateList[cont].psic4050c = Decimal.ToDouble(Anc.AC4050);
                    E001calculateList[cont].psic5060 = E001calculateList[cont].psic5060c = Decimal.ToDouble(Anc.AC5060);

                    E001calculateList[cont].cccr = E001calculateList[cont].ccr = Decimal.ToDouble(Anc.ACmag);
                    E001calculateList[cont].scr = E001calculateList[cont].sccr = Decimal.ToDouble(Anc.ASmag);

                    E001calculateList[cont].scmin = E001calculateList[cont].smin = Decimal.ToDouble(Anc.ASmin);
                    E001calculateList[cont].ccmin = E001calculateList[cont].cmin = Decimal.ToDouble(Anc.ACmin);
                    E001calculateList[cont].hmin = Decimal.ToDouble(Anc.Hmin);

                }
                // The value is parsed with a leading "0"; for example, "35" becomes "035" and
                // parses to 35. A parsed value of 0 is replaced by 999.
                E001calculateList[cont].n0rksp = double.Parse("0" + Anc.N0rksp);
                if (E001calculateList[cont].n0rksp == 0)
                    E001calculateList[cont].n0rksp = 999;
            }
            else // ETAG METHOD B / C
            {
                // Methods B and C: for concrete with a negative ID, C12/15 reads the C1215 columns
                // and every other class the C1620 columns. For other materials these values come
                // from PopulateACPMaterialData instead.
                if (projectData.material.category == Project.Category.Concrete && projectData.material.ID < 0)
                {
                    E001calculateList[cont].cccr = E001calculateList[cont].ccr = Decimal.ToDouble(Anc.CB_Ccr);
                    E001calculateList[cont].scr = E001calculateList[cont].sccr = Decimal.ToDouble(Anc.CB_Scr);

                    E001calculateList[cont].cb_cmag = Decimal.ToDouble(Anc.CB_Cmag);
                    E001calculateList[cont].cb_smag = Decimal.ToDouble(Anc.CB_Smag);
                }
                if (projectData.material.concreteClass.Equals("C12/15") && projectData.material.ID < 0)
                {
                    E001calculateList[cont].scmin = E001calculateList[cont].smin = Decimal.ToDouble(Anc.BCSmin);
                    E001calculateList[cont].ccmin = E001calculateList[cont].cmin = Decimal.ToDouble(Anc.BCCmin);
                    E001calculateList[cont].hmin = Decimal.ToDouble(Anc.BCHmin);
                    E001calculateList[cont].gammafrk = Decimal.ToDouble(Anc.BC_GammaMc);

                    // Here the anchor type must equal "Mechanical" exactly, while
                    // PopulateACPMaterialData tests it with Contains.
                    if (E001calculateList[cont].anchorType.Equals("Mechanical"))
                        E001calculateList[cont].frk = E001calculateList[cont].fcrk = Decimal.ToDouble(Anc.BC_F0Rk_C1215);
                    else
                        E001calculateList[cont].frk = E001calculateList[cont].fcrk = Decimal.ToDouble(Anc.BC_C1215_F0RkT1);

                }
                else if (projectData.material.ID < 0)
                {
                    E001calculateList[cont].scmin = E001calculateList[cont].smin = Decimal.ToDouble(Anc.BC_C1620_Smin);
                    E001calculateList[cont].ccmin = E001calculateList[cont].cmin = Decimal.ToDouble(Anc.BC_C1620_Cmin);
                    E001calculateList[cont].hmin = Decimal.ToDouble(Anc.BC_C1620_Hmin);
                    E001calculateList[cont].gammafrk = Decimal.ToDouble(Anc.BC_C1620_GammaMc);

                    if (E001calculateList[cont].anchorType.Equals("Mechanical"))
                        E001calculateList[cont].frk = E001calculateList[cont].fcrk = Decimal.ToDouble(Anc.BC_F0Rk_C1620);
                    else
                        E001calculateList[cont].frk = E001calculateList[cont].fcrk = Decimal.ToDouble(Anc.BC_C1620_F0RkT1);
                }
            }

            // GetPsic also copies bfck and bfckcube into fck and fckcube. For mechanical anchors
            // on other materials with a bulk-strength row, PopulateACPMaterialData later sets fck
            // and fckcube from the strength class.
            E001calculateList[cont].psic = GetPsic(cont);

            // These steel and geometry values are set for every design method and material.
            E001calculateList[cont].gammam0rks = Decimal.ToDouble(Anc.GammaMs);
            E001calculateList[cont].m0rks = Decimal.ToDouble(Anc.MRks);
            E001calculateList[cont].heff = Decimal.ToDouble(Anc.Hef);
            E001calculateList[cont].nutheight = Decimal.ToDouble(Anc.NutHeight);
            E001calculateList[cont].dnom = Decimal.ToDouble(Anc.Dnom);
            E001calculateList[cont].d = Decimal.ToDouble(Anc.D);
            E001calculateList[cont].df = Decimal.ToDouble(Anc.Df);
            E001calculateList[cont].h1 = Decimal.ToDouble(Anc.H0);
            E001calculateList[cont].d0 = Decimal.ToDouble(Anc.D0);
            E001calculateList[cont].tfix = Decimal.ToDouble(Anc.Assortment.Tfix);
            E001calculateList[cont].tfixmin = Decimal.ToDouble(Anc.Assortment.Tfixmin);
            E001calculateList[cont].tfixmax = Decimal.ToDouble(Anc.Assortment.Tfixmax);

            // Fire data needs both the project's fire switch and the family's fire approval.
            if (projectData.Fire.enabled && fam.Fire_Approval)
            {
                E001calculateList[cont].suitableForFire = true;
                GetDataFromAnchorWithFire(fam, Anc, cont);
            }
            else
                E001calculateList[cont].suitableForFire = false;
        }

        /// <summary>
        /// Parses the class name into strengths; for example, "C30/37" gives 30 and 37. Only
        /// concrete with a negative ID is parsed, and for other cases bfck and fck keep their
        /// earlier values. The name must be laid out as C, two digits, slash, two digits.
        /// </summary>
        private static void SetConcreteClass(int cont)
        {
            String auxC = projectData.material.concreteClass;
            if (projectData.material.category == Project.Category.Concrete && projectData.material.ID < 0)
            {
                E001calculateList[cont].bfck = double.Parse(auxC.Substring(1, 2));
                E001calculateList[cont].bfckcube = double.Parse(auxC.Substring(4, 2));

                E001calculateList[cont].fck = double.Parse(auxC.Substring(1, 2));
                E001calculateList[cont].fckcube = double.Parse(auxC.Substring(4, 2));
            }
        }

        /// <summary>
        /// The minimum edge distance for fire is 2 × heff with one side exposed (heff 60 gives 120)
        /// and 300 otherwise; heff is already set before this call. Durations other than 30, 60, 90
        /// and 120 leave the duration-dependent fields unchanged.
        /// </summary>
        private static void GetDataFromAnchorWithFire(Family fam, Anchor Anchor, int cont)
        {
            if (projectData.Fire.nSideExposed == 1)
                E001calculateList[cont].ccmin = 2 * E001calculateList[cont].heff;
            else
                E001calculateList[cont].ccmin = 300;

            // Method A takes its spacing, factors and resistances from the method A columns.
            if (!E001calculateList[cont].methodB && !E001calculateList[cont].methodC)
            {
                E001calculateList[cont].scmin = Anchor.methodA_Smin;
                E001calculateList[cont].gammaMfi = Anchor.methodA_GammaMfi;
                E001calculateList[cont].gammainst = Anchor.methodA_Gammainst;

                if (projectData.Fire.duration == 30)
                {
                    E001calculateList[cont].m0rksfi = Anchor.M0rksfiR30;
                    E001calculateList[cont].nrksfi = Anchor.methodA_NrksfiR30;
                    E001calculateList[cont].nrkpfi = Anchor.methodA_NrkpfiR30;
                    E001calculateList[cont].vrksfi = Anchor.methodA_VrksfiR30;
                }
                if (projectData.Fire.duration == 60)
                {
                    E001calculateList[cont].m0rksfi = Anchor.M0rksfiR60;
                    E001calculateList[cont].nrksfi = Anchor.methodA_NrksfiR60;
                    E001calculateList[cont].nrkpfi = Anchor.methodA_NrkpfiR60;
                    E001calculateList[cont].vrksfi = Anchor.methodA_VrksfiR60;
                }
                if (projectData.Fire.duration == 90)
                {
                    E001calculateList[cont].m0rksfi = Anchor.M0rksfiR90;
                    E001calculateList[cont].nrksfi = Anchor.methodA_NrksfiR90;
                    E001calculateList[cont].nrkpfi = Anchor.methodA_NrkpfiR90;
                    E001calculateList[cont].vrksfi = Anchor.methodA_VrksfiR90;
                }
                if (projectData.Fire.duration == 120)
                {
                    E001calculateList[cont].m0rksfi = Anchor.M0rksfiR120;
                    E001calculateList[cont].nrksfi = Anchor.methodA_NrksfiR120;
                    E001calculateList[cont].nrkpfi = Anchor.methodA_NrkpfiR120;
                    E001calculateList[cont].vrksfi = Anchor.methodA_VrksfiR120;
                }
            }
            else
                if (projectData.material.category == Project.Category.Concrete && projectData.material.ID < 0)
            {
                E001calculateList[cont].cccr = Anchor.methodBC_Ccrfi;
                E001calculateList[cont].sccr = Anchor.methodBC_Scrfi;
                E001calculateList[cont].scmin = Anchor.methodBC_Smin;
                E001calculateList[cont].gammaMfi = Anchor.methodBC_GammaMfi;
                E001calculateList[cont].gammainst = Anchor.methodBC_Gammainst;

                if (projectData.Fire.duration == 30)
                {
                    E001calculateList[cont].m0rksfi = Anchor.M0rksfiR30;
                    E001calculateList[cont].frkfi = Anchor.methodBC_FRkfiR30;
                }
                if (projectData.Fire.duration == 60)
                {
                    E001calculateList[cont].m0rksfi = Anchor.M0rksfiR60;
                    E001calculateList[cont].frkfi = Anchor.methodBC_FRkfiR60;
                }
                if (projectData.Fire.duration == 90)
                {
                    E001calculateList[cont].m0rksfi = Anchor.M0rksfiR90;
                    E001calculateList[cont].frkfi = Anchor.methodBC_FRkfiR90;
                }
                if (projectData.Fire.duration == 120)
                {
                    E001calculateList[cont].m0rksfi = Anchor.M0rksfiR120;
                    E001calculateList[cont].frkfi = Anchor.methodBC_FRkfiR120;
                }
            }
            else
            {

                if (projectData.Fire.duration == 30)
                {
                    E001calculateList[cont].m0rksfi = Anchor.M0rksfiR30;
                }
                if (projectData.Fire.duration == 60)
                {
                    E001calculateList[cont].m0rksfi = Anchor.M0rksfiR60;
                }
                if (projectData.Fire.duration == 90)
                {
                    E001calculateList[cont].m0rksfi = Anchor.M0rksfiR90;
                }
                if (projectData.Fire.duration == 120)
                {
                    E001calculateList[cont].m0rksfi = Anchor.M0rksfiR120;
                }
            }
        }

        /// <summary>
        /// Set fire variables based on the data given from both anchor and material
        /// </summary>
        /// <param name="cont"></param>
        private static void setFireVariables(int cont)
        {
            // Replaces the normal resistances with the fire values; DoCalculation calls this only
            // after both fire data methods have run.
            E001calculateList[cont].m0rks = E001calculateList[cont].m0rksfi;
            E001calculateList[cont].nrks = E001calculateList[cont].nrksfi;
            E001calculateList[cont].nrkp = E001calculateList[cont].nrkpfi;
            E001calculateList[cont].ncrkp = E001calculateList[cont].nrkpfi;
            E001calculateList[cont].tRk = E001calculateList[cont].tRkfi;
            E001calculateList[cont].vrks = E001calculateList[cont].vrksfi;

            E001calculateList[cont].fcrk = E001calculateList[cont].frkfi;
            // Example: heff 80 gives scrn 320 and ccrn 160.
            E001calculateList[cont].scrn = 4 * E001calculateList[cont].heff;
            E001calculateList[cont].ccrn = 2 * E001calculateList[cont].heff;
            // Steel factors take gammaMfi alone, while pull-out, cone and the other concrete
            // factors take gammaMfi × gammainst. Example: 1.0 and 1.2 give 1.2.
            E001calculateList[cont].gammanrks = E001calculateList[cont].gammaMfi;
            E001calculateList[cont].gammanrkp = E001calculateList[cont].gammaMfi * E001calculateList[cont].gammainst;
            E001calculateList[cont].gammanrkc = E001calculateList[cont].gammaMfi * E001calculateList[cont].gammainst;
            E001calculateList[cont].gammavrks = E001calculateList[cont].gammaMfi;
            E001calculateList[cont].gammam0rks = E001calculateList[cont].gammaMfi;
            E001calculateList[cont].gammavrkcp = E001calculateList[cont].gammaMfi * E001calculateList[cont].gammainst;
            E001calculateList[cont].gammavrkc = E001calculateList[cont].gammaMfi * E001calculateList[cont].gammainst;
            E001calculateList[cont].gammafrk = E001calculateList[cont].gammaMfi * E001calculateList[cont].gammainst;
        }

        /// <summary>
        /// Methods B and C return 1. Method A returns the stored factor for fck 30, 40 and 50, the
        /// mean of the two neighbours for 25, 35 and 45, and 1 for 20 and any other value. Example:
        /// with psic3037 at 1.22, fck 25 gives (1 + 1.22) / 2 = 1.11. Both paths first copy the
        /// class strengths into fck and fckcube.
        /// </summary>
        private static double GetPsic(int cont)
        {
            if (E001calculateList[cont].methodB || E001calculateList[cont].methodC)
            {
                E001calculateList[cont].fck = E001calculateList[cont].bfck;
                E001calculateList[cont].fckcube = E001calculateList[cont].bfckcube;
                return 1;
            }
            else
            {
                E001calculateList[cont].fck = E001calculateList[cont].bfck;
                E001calculateList[cont].fckcube = E001calculateList[cont].bfckcube;

                switch ((int)E001calculateList[cont].fck)
                {
                    case 20:
                        return (1.0);
                    case 25:
                        return ((1.0 + E001calculateList[cont].psic3037) / 2);
                    case 30:
                        return (E001calculateList[cont].psic3037);
                    case 35:
                        return ((E001calculateList[cont].psic3037 + E001calculateList[cont].psic4050) / 2);
                    case 40:
                        return (E001calculateList[cont].psic4050);
                    case 45:
                        return ((E001calculateList[cont].psic4050 + E001calculateList[cont].psic5060) / 2);
                    case 50:
                        return (E001calculateList[cont].psic5060);
                    default:
                        return 1.0;
                }
            }         
        }

        /// <summary>
        /// Sets the concrete type used in the calculations, only happens
        /// when either fire or special materials are chose. This serves to
        /// allow the presentation of the real data used to check for loads.
        /// </summary>
        /// <param name="realConcreteClass">Concrete class selected</param>
        /// <param name="cont">Calculation class in class use</param>
        private static void setRealData(string realConcreteClass, int cont)
        {
            // Only the class on the calculator's project copy changes; values already calculated
            // stay as they are.
            E001calculateList[cont].localAcpProject.Concrete.Quality = realConcreteClass;
        }
        #endregion
    }
}
