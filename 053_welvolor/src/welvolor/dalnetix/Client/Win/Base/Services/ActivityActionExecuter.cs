/*
 * Runs the actions attached to an activity state transition. Execute splits the transition's
 * action key on '|' and runs the tokens from left to right. They can validate the activity, save
 * it and change its state, create a follow-up activity, require a report, delete it, change its
 * type, or send an email. The first token that fails stops the rest and marks the result Failed; a
 * message for the user may be placed in ResultObject. CreateDto and SerializedActivity flatten the
 * activity for the validation service and for the email template.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Objects.StateMachine;
using Welvolor.StateMachine;

using welvolor.dalnetix.Core.Values.StateMachine;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using Serilog;

namespace welvolor.dalnetix.Client.Win.Base.Services
{
	public class ActivityActionExecuter : IStateMachineAction
	{
        static readonly Serilog.ILogger log = Serilog.Log.ForContext<ActivityActionExecuter>();
        /// <summary>
        /// Gives the activity an initial state dated now, recorded for the current user. The state
        /// type is looked up by the transition's target state id. The owner is set to the data
        /// owner user, and the activity is then handed to the schedule's general activity dialog.
        /// </summary>
        private void CreateNewActivity(ActivityBO act, StateShiftVO shift)
		{
			act.Values.State = new welvolor.dalnetix.Core.Values.ActivityStateVO
			{
				Date = DateTime.Now,
				Activity = act.Values,
				User = AppSession.Instance.CurrentUser.Values,
				State = welvolor.dalnetix.Core.Objects.StaticLists.ActivityStateTypeSL.Instance.GetItemById(shift.StateTo.Id)
			};
			act.Values.Owner = AppSession.Instance.DataOwnerUser.Values;

			AppSession.Instance.CurrentSchedule.displayGeneralActivityDialog(act.Values);
		}

		/// <summary>
		/// A non-activity or null object is replaced by a new ActivityBO. A null shift returns null
		/// instead of a result object. For example, the key "VERIFY|SWITCH_STATE|EMAIL:Tpl"
		/// validates first. If validation fails, the state is not changed and no email is sent.
		/// </summary>
		public IActionResult Execute(StateShiftVO shift, object bo)
		{
			ActionResult result = new ActionResult { State = ResultState.OK };
			ActivityBO act = bo as ActivityBO;
			
			if (act == null)
				act = new ActivityBO();

			ActivityTypeVO type = act.Values.Type;

			if (shift == null)
			{
				return null;
			}
			bool ret = true;
			// Tokens without a matching case or a known prefix fall through the default branch and
			// are ignored.
			string[] commandTokens = shift.ShiftActionKey.Split('|');
			foreach (string command in commandTokens)
			{
				if (ret == false)
					break;
				switch (command)
				{
					case "VERIFY":
						var validationService = Dalnetix.Core.ServiceLocator.Locator.Get<Dalnetix.Validation.Service.Contract.IValidationService>("ValidationService");
						var dto = CreateDto(act.Values);
						var results = validationService.Validate(dto, "ActivityFSMVerify", new Dictionary<string, object>());
						// Combines with ret so that a failed validation stops the loop at the
						// check below. Error ids are joined with newlines, and any literal
						// backslash-n sequences inside them become real line breaks.
						ret = ret && results.Result == Dalnetix.Validation.Service.Contract.Dto.ValidationResult.OK;
						var errors = results.Errors?.GetErrors("error");
						if (errors != null && errors.Count > 0)
							result.ResultObject = String.Join("\n", errors.Select(msg => msg.Id.Replace("\\n", "\n")));
						break;
					case "SWITCH_STATE":
						// Unsaved or changed activities are saved before the state change.
						if (act.Values.IsNew || act.Values.IsDirty)
							AppSession.Instance.CurrentSchedule.handleSaveActivity(act.Values);
						// When no transition starts from the target state, automatic state
						// handling is suppressed in ChangeState.
						bool preventAutoState = !new StateShiftBO().List().Any(x => x.StateFrom != null && x.StateFrom.Id == shift.StateTo.Id);
						if (ret)
							ret = act.ChangeState(shift.StateTo, AppSession.Instance.CurrentUser.Values, preventAutoState);
						break;
					case "CREATE_NEW":
						CreateNewActivity(act, shift);
						break;
					case "REQUIRES_COMPLETED_CR":
						// The token passes when any report status other than NotPresent is set.
						// Otherwise the loop stops with the "report required" message.
						if (act != null && act.Values.ReportStatus != ActivityVO.ActivityReportStatus.NotPresent)
							break;
						result.ResultObject = Seltevan.Common.Utils.SharedStringsHelper.Text("MsgActivityReportIsRequired", "Activity report is required for this transition.");
						ret = false;
						break;
					case "DELETE":
						act.delete(AppSession.Instance.CurrentUser.Values, false);
						break;
					default:
						if (command.StartsWith("SET_TYPE:"))
						{
							try
							{
								// Replace strips the prefix, so "SET_TYPE:X" looks up key "X". A
								// lookup failure is only logged and does not fail the transition.
								type = StaticLists.ActivityTypeSL.Instance.GetItemByKey(command.Replace("SET_TYPE:", ""));
								act.Values.Type = type;
							}
							catch (Exception ex) 
							{ 
								log.Error(ex, "Cannot execute command. {0}", ex.Message);
							}
						}
						else if (command.StartsWith("EMAIL:"))
						{
							bool retVal = false;
							try
							{
							
								// "EMAIL:Tpl" gives param[1] = "Tpl" as the template passed to
								// SendEmail. "EMAIL:" leaves one part and fails the token; this
								// break leaves only the switch, so the failure check below ends
								// the loop.
								string[] param = command.Split(new char[]{':'}, StringSplitOptions.RemoveEmptyEntries);
								if (param.Length < 2)
								{
									ret = false;
									break; ;
								}
								string replayTo = AppSession.Instance.CurrentUser.Values.Email ?? AppSession.Instance.DataOwnerUser.Values.Email ?? "noreply@notify.example";
								PlannerModuleSetting settings = AppSession.Instance.GetModuleSetting<PlannerModuleSetting>();

								// Recipients start from the configured test or live address. The
								// schedule day is reloaded and its owner loaded so that the
								// owner's email is available.
								string to = AppSession.Instance.IsTest ? settings.EmailSendToTest : settings.EmailSendToLive;
                            
								new ScheduleDayBO(act.Values.ScheduleDay).find();
								UserBO userBO = new UserBO(act.Values.ScheduleDay.Owner);
								userBO.ensureLoaded();

								// Recipients are only extended when the day owner has an email,
								// with a comma added when the list is already non-empty. In live
								// mode the owner is added, plus the account manager when one is
								// found.
								if (!String.IsNullOrEmpty(act.Values.ScheduleDay.Owner.Email))
								{
									if (!String.IsNullOrEmpty(to))
									{
										to += ",";
									}
									if(AppSession.Instance.IsTest)
									{
										to += settings.EmailSendToTest;
									}
									else
									{
										to += act.Values.ScheduleDay.Owner.Email;
										PersonVO am = userBO.findAMForUser();
										if (am != null && am.Id != Guid.Empty)
										{
											UserBO amUserBO = new UserBO();
											if (amUserBO.find(am))
											{
												to += "," + amUserBO.Values.Email;
											}
										}
									}
								}

								SerializedActivity activity = new SerializedActivity(act);
									
								// RunSync blocks until the asynchronous send finishes. Any
								// exception is shown to the user and leaves retVal false, which
								// fails the token with the email error message.
								retVal = welvolor.dalnetix.Shared.AsyncHelper.RunSync(() => EmailSender.SendEmail(
									param[1],
									activity,
									// DO NOT change this
									"noreply@notify.example",
									to, new List<string> { replayTo}, null));

							}
							catch (Exception e)
							{
								AppSession.showErrorMessage(e);
							}
							ret &= retVal;
							if(!retVal)
								result.ResultObject = Seltevan.Common.Utils.SharedStringsHelper.Text("TO_EmailErrorHeader", "Sending email failed");
						}
						break;
				}
				if (ret == false)
				{
					result.State = ResultState.Failed;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Copies the fields the validation rules use. Type, Owner and ReferencedObject are read
		/// without null checks.
		/// </summary>
		private static Dalnetix.ActivityCR.Service.Contract.Dto.ActivityDto CreateDto(ActivityVO vo)
		{
			var result = new Dalnetix.ActivityCR.Service.Contract.Dto.ActivityDto();
			result.Id = vo.Id;
			result.ActivityTypeId = vo.Type.Id;
			result.ActivityTypeName = vo.Type.TypeName;
			result.ActivityNote = vo.Notes;
			result.DateFrom = vo.DateFrom;
			result.DateTo = vo.DateTo;
			result.OwnerId = vo.Owner.Id;
			result.OwnerName = vo.Owner.DisplayName;
			result.SubjectId = vo.ReferencedObject.Id;
			result.SubjectName = vo.ReferencedObject.DisplayName;
			return result;
		}

		/// <summary>
		/// A flat, read-only view of the activity that is passed to the email sender. For a person,
		/// the address comes from the related workplace; for an institution, it comes from the
		/// institution itself, and its company name fills both name fields.
		/// </summary>
		class SerializedActivity
		{
			public string StateName { get; private set; }
			public string Parish { get; private set; }
			public string ZipCode { get; private set; }
			public string City { get; private set; }
			public string Street { get; private set; }
			public string ReferencedSortName { get; private set; }
			public string ReferencedPrintName { get; private set; }
			public string DayShort { get; private set; }
			public string TypeName { get; private set; }
			public string TypeKey { get; private set; }
			public string UserName { get; private set; }
			public SerializedActivity(ActivityBO act)
			{
				UserName = act.Values.ScheduleDay.Owner.UserName;
				TypeKey = act.Values.Type.TypeKey;
				TypeName = act.Values.Type.TypeName;
				DayShort = act.Values.ScheduleDay.Date.ToShortDateString();

				PersonVO person = act.Values.ReferencedObject as PersonVO;

				AddressVO addrees = null;
                
				if (person != null)
				{
					ReferencedPrintName = person.PrintName;
					ReferencedSortName = person.SortName;
                    if (act.Values.ReferencedRelatedObject1 is WorkplaceVO wp)
						addrees = wp.Address;
				}
				else if (act.Values.ReferencedObject is InstitutionVO instit)
				{
					addrees = instit.Address;
					ReferencedPrintName = ReferencedSortName = instit.CompanyName;
				}
					
				if (addrees != null)
				{
					Street = addrees.AddressLine1;
					City = addrees.City;
					ZipCode = addrees.Zip;
					Parish = addrees.GeoUnit.DisplayName;
				}

				ActivityStateVO state = ActivityStateBO.GetStateForActivity(act.Values);
				if (state != null)
				{
					StateName = state.State.TypeName;
				}
			}
		}
	}
}
