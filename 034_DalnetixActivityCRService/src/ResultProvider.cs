/*
 * Builds a questionnaire DTO for an activity. It starts from the activity's first Active stored
 * result or from a given template, deserializes the template's questions and overlays the stored
 * answers. It then fills in generated answers, profile values, CLM presentations and summaries,
 * and attachment files as the flags ask. Stored results are read from their text Data or, when
 * that is empty, by decompressing BinaryData; SerializeResult gives the text form back. A separate
 * maintenance path counts stored results whose binary data matches the 'BZ' prefix query and
 * rewrites them batch by batch with CompressString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Dto.Helper;
using Dalnetix.ActivityCR.Service.Helpers;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Localization;
using Dalnetix.Core.Server;
using Serilog;
using Spring.Util;
using DataZipHelper=Welvolor.Helper.Compression.ZipHelper;

namespace Dalnetix.ActivityCR.Service
{
    /// <summary>
    /// Dependencies are settable properties, and the methods dereference them without null checks,
    /// so each must be assigned before the method that uses it runs.
    /// </summary>
    public class ResultProvider : IResultProvider
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<ResultProvider>();

        public IMaintainDynamicValuesService MaintainDynamicValuesService { get; set; }

        public Dalnetix.OrgStructure.Service.Contract.IManageOrgStructureService OrgStructure { get; set; }

        public IManageCLMService CLMService { get; set; }

        public IInstitutionSearchService InstitutionSearch { get; set; }

        public IPersonSearchService PersonSearch { get; set; }

        public IBinaryDataDao BinaryDataDao { get; set; }
        public IResolver Resolver { get; set; }

        /// <summary>
        /// Passed to every QnrSerializationHelper deserialization in this class, for both templates
        /// and stored results.
        /// </summary>
        public Dictionary<string, string> CRQuestionDefaultValues { get; set; }

        public IFileManagerService FileManagerService
        {
            // Resolved from Resolver on every access rather than stored, so Resolver must be set
            // before LoadAttachments runs.
            get { return Resolver.Resolve<IFileManagerService>(); }
        }

        public ISQLRunnerDao SQLRunnerDao { get; set; }

		/// <summary>
		/// When the activity has an Active result, the template is taken from that result and aqnr
		/// is ignored; otherwise aqnr is used and must not be null. With resultanswersonly the
		/// template is not deserialized, and if a result exists its questions replace the DTO's
		/// questions as stored. lng only affects result deserialization; the template always uses
		/// the active language.
		/// </summary>
		public QuestionaireDto GetResult(Dalnetix.Common.Domain.Activity act, StdQuestionaire aqnr, bool loadprofiles = true, bool loadpresentation = true, bool loadclmsum = true, bool loadattachments = true, string lng="", bool resultanswersonly=false)
        {
            //use condition for retreiving result DTO from activity or questionaire
            StdQuestionaire qnr;
            // Stays null when there is no Active result; a null qnrres2 later skips the whole
            // answer overlay.
            StdQnrResult qnrres = null;
            QuestionaireDto resultqnr;
            QuestionaireDto qnrres2 = null;
            if (act != null)
            {
                if (act.Results.Any(r => r.Flag == Core.Domain.ObjectState.Active))
                {
                    // The first stored result in the Active state is read.
                    qnrres = act.Results.First(r => r.Flag == Core.Domain.ObjectState.Active);
                    qnr = qnrres.StdQuestionaire;
                    resultqnr = qnr.CreateDto();
                    resultqnr.NoteText = qnrres.NoteText;
                    // Attachments come from the deserialized result so that LoadAttachments can
                    // later fill in their file data.
                    qnrres2 = DeserializeResult(qnrres, lng);
                    resultqnr.Attachments = qnrres2.Attachments;
                }
                else
                {
                    qnr = aqnr;
                    resultqnr = qnr.CreateDto();
                }
            }
            else
            {
                qnr = aqnr;
                resultqnr = qnr.CreateDto();
            }
             

            //if there is not any result(agenda), deserialize the questionaire and prepare the view for new data entry
            AssertUtils.ArgumentNotNull(qnr, "Questinaire");

            // Questions and the two Allow flags come from the template's serialized Data, so the
            // template decides which questions exist, not the stored result.
            if (!resultanswersonly)
            {
                var qnrres1 = QnrSerializationHelper.DeserializeQuestionaire(qnr.Data, TranslationHelper.ActiveLanguage, this.CRQuestionDefaultValues);
                resultqnr.Questions = qnrres1.Questions;

                resultqnr.AllowAttachments = qnrres1.AllowAttachments;
                resultqnr.AllowNonAnsweredQuestions = qnrres1.AllowNonAnsweredQuestions;
            }

            if (act != null)
            {
                resultqnr.ActivityId = act.Id;

                // Generated answers of special questions are added before the overlay, so stored
                // answers for them can be matched by Id below.
                if (!resultanswersonly)
                {
                    LoadSpecialQuestionsValues(act, resultqnr);
                }
            }
          


            //if result exists apply data from the result to the deserialized questionaire
            if (qnrres2!=null)
            {
                // Checklist and text answers in the stored result are all marked selected, so the
                // overlay copies IsSelected as true for them whatever was stored.
                foreach (QuestionDto question in qnrres2.Questions)
                {
                    if ((question.Type == QuestionDto.QuestionType.CheckList) ||
                        (question.Type == QuestionDto.QuestionType.Text))
                    {
                        if (question.Answers != null && question.Answers.Count > 0)
                        {
                            // All is used only for its side effect: the lambda always returns
                            // true, so every answer is visited.
                            question.Answers.All(x =>
                                {
                                    {
                                        x.IsSelected = true;
                                        return true;
                                    }
                                }
                                );
                        }
                    }
                }


                if (!resultanswersonly)
                {
                    foreach (var q in qnrres2.Questions)
                    {
                        // Matched by question Id; result questions that the current template no
                        // longer has are dropped.
                        var qtargert = resultqnr.Questions.FirstOrDefault(x => x.Id == q.Id);

                        if (qtargert != null)
                        {
                            qtargert.IsInAnswer = true;
                            // Only answers that QnrHelper.IsAnswered accepts are copied; the other
                            // template answers keep their template values.
                            foreach (
                                var a in q.Answers.Where(QnrHelper.IsAnswered)
                                )
                            {
                                string key = q.SpecKey;

                                // Generated answers of special questions may not exist in the
                                // template; they are added from the result. For other questions an
                                // answer Id no longer in the template is skipped.
                                if (!string.IsNullOrEmpty(key) &&
                                    !qtargert.Answers.Any(x => x.Id == a.Id))
                                    qtargert.Answers.Add(a);

                                // Example: the template has answers A and B and the result has C.
                                // If the question has a SpecKey, C is added above, found here and
                                // its values copied onto itself; without a SpecKey, C is not found
                                // and is skipped.
                                var ansrsltt = qtargert.Answers.FirstOrDefault(x => x.Id == a.Id);
                                if (ansrsltt == null)
                                    continue;

                                ansrsltt.Value = a.Value;
                                ansrsltt.IsSelected = a.IsSelected;
                                ansrsltt.Sorder = a.Sorder;
                            }
                        }
                    }
                }
                else
                {
                    // With resultanswersonly the stored questions are used as they are, with
                    // checklist and text answers already marked selected.
                    resultqnr.Questions = qnrres2.Questions;
                }
            }
            
            if (loadprofiles && act != null)
            {
                // Profile values are read from the activity's subject, so they need an activity.
                LoadProfileValues(act, resultqnr);
            }

            if (loadpresentation)
            {
                // loadclmsum also serves as the loaddata flag for presentations.
                LoadCLMPresentations(resultqnr, loadclmsum);
            }

			// Topic summaries unwrap ActivityId, so they are only loaded when an activity was
			// given.
			if (loadclmsum && act != null)
			{
				LoadCLMTopicSummary(resultqnr);
			}

			if (loadattachments)
			{
				// LoadAttachments unwraps ActivityId for every attachment it finds.
				LoadAttachments(resultqnr);
			}


			return resultqnr;
        }

        /// <summary>
        /// Fetches a presentation for each CLM question that has a CLMId. ActivityId is passed as
        /// it is and may be null, and loaddata is forwarded to CLMService.
        /// </summary>
        public void LoadCLMPresentations(QuestionaireDto qnrdto, bool loaddata = true)
        {
            foreach (var q in qnrdto.Questions)
            {
                if (q.Type == QuestionDto.QuestionType.CLM)
                {
                    if (q.CLMId.HasValue)
                    {
                        var presentation = CLMService.GetPresentation(q.CLMId.Value, qnrdto.ActivityId, loaddata);
                        q.Presentation = presentation;
                    }
                }
            }

        }

		/// <summary>
		/// Uses the same question selection as LoadCLMPresentations, but unwraps ActivityId for
		/// every matching question.
		/// </summary>
		public void LoadCLMTopicSummary(QuestionaireDto qnrdto)
		{
			foreach (var q in qnrdto.Questions)
			{
				if (q.Type == QuestionDto.QuestionType.CLM)
				{
					if (q.CLMId.HasValue)
					{
						var topic_summaries = CLMService.GetTopicSummary(q.CLMId.Value, qnrdto.ActivityId.Value);

						q.ClmSummary = topic_summaries;
					}
				}
			}
		}

		/// <summary>
		/// Requests each attachment's file by attachment Id, with the file name, a thumbnail flag
		/// and the activity Id, then copies the data and the create and change dates onto the
		/// attachment DTO. A null Attachments list does nothing.
		/// </summary>
		public void LoadAttachments(QuestionaireDto qnrdto)
		{
			if (qnrdto.Attachments != null)
			{
				foreach (var attachmentDto in qnrdto.Attachments)
				{
					var infoDto = new FileInfoDto();
					infoDto.Filename = attachmentDto.Name;
	                infoDto.Thumbnail = true;
	                infoDto.RelatedId = qnrdto.ActivityId.Value;

					var fileDto = FileManagerService.Get(attachmentDto.Id, infoDto);

					attachmentDto.Data = fileDto.Data;
					attachmentDto.Added = fileDto.CreateDate;
					attachmentDto.Updated = fileDto.ChangeDate;
				}
			}
		}

		public void LoadProfileValues(Dalnetix.Common.Domain.Activity act, QuestionaireDto qnrdto)
        {
            // Values are loaded only when the activity has exactly one subject; with zero or
            // several subjects nothing changes.
            if (act.GetSubjectId().Count != 1)
                return;

            foreach (var q in qnrdto.Questions)
            {
                if (q.RelatedDFValue != null)
                {
                    var dfvals = MaintainDynamicValuesService.GetValue(q.RelatedDFValue.ItemId, act.GetSubjectId().First(), null, null, null, true, true, false, false, false);

                    // The last non-empty value wins: values "x", "", "y" leave RelatedDFValue as
                    // "y". If all values are empty, the question keeps its original RelatedDFValue
                    // and DefaultDynFldItemValue.
                    for (int i = 0; i < dfvals.Count; i++)
                    {
                        if (!string.IsNullOrEmpty(dfvals[i].Value))
                        {
                            q.RelatedDFValue = dfvals[i];
                            q.DefaultDynFldItemValue = q.RelatedDFValue.Value;
                        }
                    }
                }

                foreach (var ans in q.Answers)
                {
                    if (ans.RelatedDFValue != null)
                    {
                        // Answers use the shorter overload and take the first returned value even
                        // if it is empty. A null or empty result leaves the answer unchanged.
                        var dfvals = MaintainDynamicValuesService.GetValue(ans.RelatedDFValue.ItemId, act.GetSubjectId().First(), null, null, null);

                        if (dfvals != null && dfvals.Count > 0)
                            ans.RelatedDFValue = dfvals[0];
                    }
                }
            }

        }


        /// <summary>
        /// Adds generated answers to questions with known SpecKeys: persons of the activity's
        /// institution, units of the institution's contacts, or the owner's active subordinates.
        /// Existing answers with the same Id are left untouched, so a repeated call adds nothing
        /// new. The first two keys cast act to InstitutionActivity, the third to Activity.
        /// </summary>
        public void LoadSpecialQuestionsValues(object act, QuestionaireDto qnrdto)
        {
         


            foreach (var q in qnrdto.Questions)
            {
                if (!string.IsNullOrEmpty(q.SpecKey))
                {


                    // Each SpecKey is compared by exact, case-sensitive match, and each key branch
                    // is checked on its own.
                    if (q.SpecKey.Equals("PersonsForInstitution"))
                    {
                        var ia = act as InstitutionActivity;

                        foreach (var person in PersonSearch.FindPersonForInstituion(ia.Institution.Id))
                        {
                            var ans = q.Answers.FirstOrDefault(x => x.Id == person.Id);

                            if (ans == null)
                            {
                                ans = new AnswerDto();
                                ans.Id = person.Id;
                                ans.QuestionId = q.Id;
                                ans.Text = person.PrintName;
                                
                                q.Answers.Add(ans);
                            }
                        }
                    }
                    if (q.SpecKey.Equals("DepartmentsForInstitution"))
                    {
                        var ia = act as InstitutionActivity;

                        var sasociatedUnits = InstitutionSearch.GetInstitutionDetail(ia.Institution.Id, null, true);

                        if (sasociatedUnits != null)
                        {
                            // Every unit of every returned contact's institution is offered; a
                            // unit listed under two contacts is added once because of the Id
                            // check.
                            foreach (Dalnetix.Common.Service.Contract.Dto.ContactInformationDto contact in sasociatedUnits)
                            {
                                foreach (InstitutionDto iu in contact.Institution.InstitutionUnits)
                                {
                                        var ans = q.Answers.FirstOrDefault(x => x.Id == iu.Id);

                                        if (ans == null)
                                        {
                                            ans = new AnswerDto();
                                            ans.Id = iu.Id;
                                            ans.QuestionId = q.Id;

                                            ans.Text = iu.PrintName;

                                            q.Answers.Add(ans);
                                        }

                                }
                            }
                        }
                    }

                    if (q.SpecKey.Equals("RepsForManager"))
                    {
                        var ia = act as Dalnetix.Common.Domain.Activity;

                        // Only active subordinates of the activity owner are offered.
                        foreach (var emp in OrgStructure.GetSubordinates(ia.Owner.Id, activeonly: true))
                        {
                            var ans = q.Answers.FirstOrDefault(x => x.Id == emp.Id);

                            if (ans == null)
                            {
                                ans = new AnswerDto();
                                ans.Id = emp.Id;
                                ans.QuestionId = q.Id;
                                ans.Text = emp.PrintName;
                                
                                q.Answers.Add(ans);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the text Data when it is present. Otherwise it decompresses BinaryData in the
        /// format GetBinaryFormat detects, so both stored forms reach QnrSerializationHelper as the
        /// same text.
        /// </summary>
        public QuestionaireDto DeserializeResult(StdQnrResult qnrres, string lng = "")
        {
            var data = string.Empty;

            if (string.IsNullOrEmpty(qnrres.Data))
            {
                data = DataZipHelper.DecompressString(qnrres.BinaryData, DataZipHelper.GetBinaryFormat(qnrres.BinaryData));
            }
            else
            {
                data = qnrres.Data;
            }
            return QnrSerializationHelper.DeserializeQuestionaire(data, lng, this.CRQuestionDefaultValues);
        }

        /// <summary>
        /// Returns the serialized text only; nothing is compressed here.
        /// </summary>
        public string SerializeResult(QuestionaireDto qnrres, string lng = "")
        {
            return QnrSerializationHelper.SerializeQuestionaire(qnrres, lng);
        }

        /// <summary>
        /// Any failure is logged and reported as 0, which also ends the loop in
        /// MigrateResultsToGZip.
        /// </summary>
        public int GetCountOfResultToMigrateToGZip()
        {
            try
            {
                //zipped data starts with 'BZ'
                return (int) SQLRunnerDao.ExecuteScalar("select count(*) from T0301_STDQNRRESULT where cast(BINARYDATA_0301 as varbinary(MAX)) like 'BZ%'");
            }
            catch (Exception exc)
            {
                Log.Error(exc, "GetCountOfResultToMigrateToGZip failed.");
                return 0;
            }
        }

        /// <summary>
        /// Migrates call report results stored as BZip (.Net zip) to GZip.
        /// </summary>
        public void MigrateResultsToGZip()
        {
            try
            {
				//count of call reports for migration
				var resultsForMigrationCount = GetCountOfResultToMigrateToGZip();
                Log.Information("There are {itemsCount} call reports to convert.", resultsForMigrationCount);

                //informaiton every 1% of values conversion
                var informIteration = resultsForMigrationCount / 100;

                // Example: 25,000 rows give informIteration 250. After the first batch of 300
                // rows, 300 >= 250 logs progress; after 600 rows, 600 >= 500 logs again. With
                // fewer than 100 rows informIteration is 0, so every batch logs.
                var iteration = 1;
                var totalCount = 0;

	            // The loop stops only when a fresh count returns 0 or fails, so each pass picks
	            // the next rows that still match the pattern.
	            while (resultsForMigrationCount > 0)
				{
					//query for 300 results at once
					var results = SQLRunnerDao.ExcecuteList("select TOP 300 BINARYDATA_0301, ID_0301 from T0301_STDQNRRESULT where cast(BINARYDATA_0301 as varbinary(MAX)) like 'BZ%'");

					foreach (object[] result in results.Cast<object[]>())
					{
						var compressedOldData = result[0] as byte[];
						// The Id column is read through its string form and parsed as a Guid for
						// the update parameter.
						var resultId = Guid.Parse(result[1].ToString()); //ID_0301

						//take string part that is zipped with .Net and zip it with GZip
						var unzippedString = DataZipHelper.DecompressString(compressedOldData, DataZipHelper.GetBinaryFormat(compressedOldData));
						// The string is decompressed in its detected format and compressed again
						// with CompressString's own format.
						var zippedGzipCaption = DataZipHelper.CompressString(unzippedString);

						// The parameters are bound by name from the dictionary; ExecuteScalar runs
						// the update, and its result is ignored.
						SQLRunnerDao.ExecuteScalar("UPDATE T0301_STDQNRRESULT SET BINARYDATA_0301 = :newdata where ID_0301 = :ID_0301", new Dictionary<string, object>
						{
							{"newdata", zippedGzipCaption},
							{"ID_0301", resultId}
						});
					}

					totalCount += results.Count;
					resultsForMigrationCount = GetCountOfResultToMigrateToGZip();

					if (totalCount >= (informIteration * iteration))
					{
						Log.Information("There are {itemsCount} call reports to convert.", resultsForMigrationCount);
						iteration++;
					}
				}

                Log.Information("Done. Updated {totalCount} call reports.", totalCount);
            }
            catch (Exception exc)
            {
                // An exception ends the whole migration and is only logged, not rethrown.
                Log.Error(exc, "MigrateResultsToGZip failed.");
            }
        }
    }
}
