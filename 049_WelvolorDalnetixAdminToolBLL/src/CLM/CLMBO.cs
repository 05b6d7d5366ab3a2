/*
 * Lists CLM presentations for the admin tool and creates or updates them from uploaded media.
 * Reads go through the core PresentationBO and PresentationDataBO and are converted by CLMFactory.
 * They can optionally pass through the base class's change application, and they get their binary
 * data size filled in last. MediaUpload looks a presentation up by name. An existing one gets a
 * version bump, a new manifest and new targeting on its linked standard questionnaire. Otherwise a
 * new CLM-type questionnaire is saved first, then a new presentation that points at it. The
 * manifest and media type both come from the file extension before it is normalised.
 */
using Welvolor.Dalnetix.AdminTool.RPE;
using Welvolor.Dalnetix.AdminTool.VO.CLM;
using Welvolor.Dalnetix.AdminTool.VO.QuestionaireCreator;
using TelsaVio.Core.Values;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using standardVO = TelsaVio.Core.Values.StdQuestionaireVO;
using standardBO = TelsaVio.Core.Objects.StdQuestionaireBO;
using welvolor.dalnetix.Core.Objects.StaticLists;
using Welvolor.Dalnetix.AdminTool.BLL.Factories;

namespace Welvolor.Dalnetix.AdminTool.BLL.CLM
{
    /// <summary>
    /// Administration of CLM.
    /// </summary>
    public class CLMBO : BaseBO
    {
        /// <summary>
        /// Shared instance, created on first read of Instance. The constructor is protected, so
        /// outside callers go through that property.
        /// </summary>
        private static CLMBO instance;

        public static CLMBO Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CLMBO();
                }
                return instance;
            }
        }

        protected CLMBO() { }

        public List<PresentationVO> ListPresentations(bool pApplyRPEData)
        {
            try
            {
                List<PresentationVO> presentations = new List<PresentationVO>();
                // Loads every presentation through ListNoData and converts each with CLMFactory,
                // keeping the order the store returns.
                foreach (welvolor.dalnetix.Core.Values.CLM.PresentationVO o in welvolor.dalnetix.Core.Objects.PresentationBO.ListNoData())
                {
                    PresentationVO p = CLMFactory.CreatePresentationVO(o);
                    presentations.Add(p);
                }

                // The change application runs before the size lookup, so sizes are fetched for the
                // list as it stands after any changes.
                if (pApplyRPEData)
                    presentations = this.ApplyChangesToList<PresentationVO>(presentations, null);

                // Each presentation costs one GetBinaryDataLength call, so a list of 40
                // presentations makes 40 size lookups.
                foreach (PresentationVO p in presentations)
                    p.DataSizeValue = this.GetBinaryDataLength(p.Id);

                return presentations;

            }
            catch (Exception exc)
            {
                // Any failure, from the store or from the factory, surfaces as a BusinessException
                // with the same message and the original as inner exception.
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Loads the whole list with pApplyRPEData false and scans it linearly. A BusinessException
        /// from ListPresentations propagates unchanged.
        /// </summary>
        public bool PresentationExists(Guid id)
        {
            var pres = ListPresentations(false);
            var pr = pres.Find((PresentationVO x) => { return x.Id == id; });
            return pr != null;
        }

        public PresentationVO GetPresentationForDetail(Guid pPresentationId, bool pApplyRPEData)
        {
            try
            {
                // The core object is built around a value that holds only the id, and find then
                // fills its Values from the store.
                welvolor.dalnetix.Core.Objects.PresentationBO p = new welvolor.dalnetix.Core.Objects.PresentationBO(new welvolor.dalnetix.Core.Values.CLM.PresentationVO(pPresentationId));
                p.find();

                PresentationVO presentation = CLMFactory.CreatePresentationVO(p.Values);

                // Items are appended in the order ListForPresentation returns them.
                foreach (welvolor.dalnetix.Core.Values.CLM.PresentationDataVO a in welvolor.dalnetix.Core.Objects.PresentationDataBO.ListForPresentation(pPresentationId))
                {
                    PresentationDataVO vo = CLMFactory.CreatePresentationDataVO(a);
                    presentation.Items.Add(vo);
                }

                // Here the change application is keyed by the presentation id, unlike the list
                // case, which passes null.
                if (pApplyRPEData)
                    presentation = RequestObjectContainer.ApplyChangesToItem<PresentationVO>(presentation, pPresentationId);

                if (presentation.Questionaire != null)
                {
                    // SingleOrDefault throws if the pick list holds two entries with the same id,
                    // which ends up as a BusinessException. When no entry matches, the factory's
                    // questionnaire is kept as is.
                    var qpd = QuestionaireCreator.QuestionaireCreatorBO.Instance.GetQuestionairePickList().SingleOrDefault(qp => qp.Id == presentation.Questionaire.Id);
                    if (qpd != null)
                        presentation.Questionaire = new Welvolor.Dalnetix.AdminTool.VO.QuestionaireCreator.QuestionaireVO() { Id = qpd.Id, Name= qpd.Name,Key=qpd.Key};
                }

                presentation.DataSizeValue = this.GetBinaryDataLength(presentation.Id);

                return presentation;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Returns a new list on each call, holding the four type strings that MediaType can
        /// produce.
        /// </summary>
        public List<string> ListPresentationTypes()
        {
            try
            {
                return new List<String>
                {
                    "HTML",
                    "PDF",
                    "MP4",
                    "VIDEO"
                };
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }

        }

        private int GetBinaryDataLength(Guid pId)
        {
            return welvolor.dalnetix.Core.Objects.PresentationBO.GetBinaryDataLength(pId);
        }

        /// <summary>
        /// Passes the bytes straight to the core store and returns the long it reports. Failures
        /// are not converted to BusinessException here.
        /// </summary>
        public long SaveBinaryData(Byte[] data, Guid presentaionID)
        {
            return welvolor.dalnetix.Core.Objects.PresentationBO.SaveBinaryData(data, presentaionID);
        }

        /// <summary>
        /// Each semicolon-separated id list must be non-null and hold only GUID strings or empty
        /// pieces. A null list throws NullReferenceException and a bad id throws FormatException;
        /// this method does not convert either to BusinessException. The icon argument only matters
        /// when a new presentation is created.
        /// </summary>
        public PresentationVO MediaUpload(string name, string extension, string changeUser, string group, bool isSingleFile, bool shareActive, bool shareCopyLink, bool shareServerEmail, bool shareDefaultNative, int numCopyViewLink, int numEmailViewLink, string orgUnits, string userTypes, string insTypes, string persTypes, string actTypes, string specTypes, byte[]? icon = null)
        {
            // The lookup below takes the first presentation with this name, so when names repeat,
            // only that one is updated.
            string finalName = name;

            //Check if presentation exists
            welvolor.dalnetix.Core.Values.CLM.PresentationVO presentationVO = welvolor.dalnetix.Data.Sql.CLM.PresentationDO.Instance.GetPresentationByName(finalName).FirstOrDefault();

            // Type and compression come from the raw extension, compared case-sensitively. ".PDF"
            // yields HTML, and ".zip" or ".iSpring" yield HTML with compressed true.
            string type = MediaType(extension);
            bool isCompressed = extension == ".zip" || extension == ".iSpring" ? true : false;
            // The manifest URL is the name plus the original extension, except for .iSpring, where
            // CreateManifest substitutes its own path.
            string manifest = CreateManifest(type, name + extension, group, extension, isCompressed, isSingleFile, shareActive, shareCopyLink, shareServerEmail, shareDefaultNative, numCopyViewLink, numEmailViewLink);

            ArrayList orgUnits_Obj = new ArrayList();
            // Splitting "a;;b;" gives "a", "", "b", "". The empty pieces are skipped, so two ids
            // are added.
            foreach (string a in orgUnits.Split(";", StringSplitOptions.None))
            {
                if (!string.IsNullOrEmpty(a))
                    orgUnits_Obj.Add(new OrgUnitVO { Id = Guid.Parse(a) });
            }
            ArrayList userTypes_Obj = new ArrayList();
            foreach (string a in userTypes.Split(";", StringSplitOptions.None))
            {
                if (!string.IsNullOrEmpty(a))
                    userTypes_Obj.Add(new TypeVO { Id = Guid.Parse(a) });
            }

            ArrayList types_Obj = new ArrayList();

            // Institution and person type ids go into the same list, so PersonInstitutionTypes
            // holds both, institution ids first.
            foreach (string a in insTypes.Split(";", StringSplitOptions.None))
            {
                if (!string.IsNullOrEmpty(a))
                    types_Obj.Add(new TypeVO { Id = Guid.Parse(a) });
            }
            foreach (string a in persTypes.Split(";", StringSplitOptions.None))
            {
                if (!string.IsNullOrEmpty(a))
                    types_Obj.Add(new TypeVO { Id = Guid.Parse(a) });
            }

            ArrayList activityTypes_Obj = new ArrayList();
            foreach (string a in actTypes.Split(";", StringSplitOptions.None))
            {
                if (!string.IsNullOrEmpty(a))
                    activityTypes_Obj.Add(new TypeVO { Id = Guid.Parse(a) });
            }
            ArrayList specTypes_Obj = new ArrayList();
            foreach (string a in specTypes.Split(";", StringSplitOptions.None))
            {
                if (!string.IsNullOrEmpty(a))
                    specTypes_Obj.Add(new SpecializationVO { Id = Guid.Parse(a) });
            }


            // This rewrite comes after the manifest is built. The manifest still sees .iSpring,
            // while a new presentation's stored description and URL end in .zip.
            if (extension == ".iSpring")
                extension = ".zip";

            // Update path: the name, URL, description and icon stay as stored, and only version,
            // validity, user, manifest and type change.
            if (presentationVO != null)
            {
                // Each re-upload bumps the version by one (3 becomes 4) and moves ValidTo to ten
                // years from today.
                presentationVO.Version++;
                presentationVO.ValidTo = DateTime.Today.AddYears(10);
                presentationVO.ChangedUser = changeUser;
                presentationVO.Manifest = manifest;
                presentationVO.Type = type;

                standardBO questBO = new standardBO();
                var questionaire = new standardVO();
                // If the linked questionnaire is not found, the fresh standardVO created above is
                // filled and saved instead.
                bool foundQuest = questBO.findWithoutLoad(presentationVO.StdQuestionaire.Id);
                if (foundQuest)
                    questionaire = questBO.Values;
                questionaire.ValidTo = DateTime.Today.AddYears(10);

                // The targeting lists are replaced, not merged: ids missing from this upload are
                // dropped from the questionnaire.
                questionaire.OrgUnits = orgUnits_Obj;
                questionaire.GenericTypes = userTypes_Obj;
                questionaire.PersonInstitutionTypes = types_Obj;
                questionaire.ActivityTypes = activityTypes_Obj;
                questionaire.Specializations = specTypes_Obj;

                // The questionnaire is saved before the presentation row.
                standardBO.SaveCallReport(questionaire, changeUser);

                welvolor.dalnetix.Data.Sql.CLM.PresentationDO.Instance.Save(presentationVO, new UserVO { LoginName = changeUser });
            }
            else
            {
                // Takes the first questionnaire type keyed "CLM". If none exists, qType is null
                // and the questionnaire gets no type.
                welvolor.dalnetix.Core.Values.StdQuestionaireTypeVO qType = DramerexTypeSL<welvolor.dalnetix.Core.Values.StdQuestionaireTypeVO>.Instance.List.Where(x => x.TypeKey.Equals("CLM")).FirstOrDefault();

                // Key is a twelve-digit local timestamp (two-digit year down to seconds), an
                // underscore and the name, so two uploads of one name in the same second share a
                // key. XmlData is a one-question text template, and each triple-brace part emits a
                // fresh GUID wrapped in single braces.
                standardVO questionaireVO = new standardVO
                {
                    Key = DateTime.Now.ToString("yyMMddHHmmss_") + name,
                    Name = finalName,
                    Description = String.Concat(name, extension),
                    AllowAddingAttachments = true,
                    DateActiveFrom = DateTime.Today,
                    ValidFrom = DateTime.Today,
                    DateActiveTo = DateTime.Today.AddYears(10),
                    ValidTo = DateTime.Today.AddYears(10),
                    CreatedDate = DateTime.Now,
                    ChangedDate = DateTime.Now,
                    ChangedUser = changeUser,
                    StdQnrType = qType,
                    OrgUnits = orgUnits_Obj,
                    GenericTypes = userTypes_Obj,
                    PersonInstitutionTypes = types_Obj,
                    ActivityTypes = activityTypes_Obj,
                    Specializations = specTypes_Obj,
                    XmlData = $"<?xml version=\"1.0\" encoding=\"utf-8\"?><call-report><detail><questionaire allow-adding-attachments=\"yes\"><question id=\"{{{Guid.NewGuid().ToString()}}}\" no=\"1\" type=\"Text\" reqanswer=\"no\" nextquestion=\"end\"><text lang=\"CS\"><![CDATA[Question 1]]></text><answer id=\"{{{Guid.NewGuid().ToString()}}}\" no=\"1\"><text lang=\"CS\"><![CDATA[Question 1 Answer 1]]></text></answer></question></questionaire><lists /></detail></call-report>"
                };

                // The saved questionnaire is then loaded again by the id the save gave it, so it can
                // be linked with what the store returns.
                standardBO.SaveCallReport(questionaireVO, changeUser);
                // If listAll has no entry with this id, questionaireVO becomes null and the new
                // presentation's StdQuestionaire is null.
                Guid savedId = questionaireVO.Id;
                questionaireVO = standardBO.listAll().FirstOrDefault(x => x.Id == savedId);

                // Without an icon argument, the built-in base64-encoded image below is decoded and
                // stored.
                if (icon == null)
                    icon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAACAAAAAgCAYAAABzenr0AAAABGdBTUEAALGPC/xhBQAAAAlwSFlzAAAOwgAADsIBFShKgAAABM9JREFUWEfVVUtPG1cY9aI/oFIX7SbqrmIDrRShSgkRMTS0ShUpNJtKVR+LJIgALsSQ1ySpmiBSiQXphqpiAZVICITQkEdxA8U8YkjCK3FFjDFgjz1jz9gebN5IlXp6v8FjzxCIkFpAvdKR7z1z7ved77t3xqZdH3v37m3PzMzEboBym9LT02cyMjKwG6DcprS0tONHjx4dLSwsxE4iPz9/lHKrx8DzPLeysoKdxPz8PKcmpyFJEre6uoodRspAMBg0dCAej7+C2dnZV7hYLLYhv5lWn2N5edlogBFEqiCxfr0Zt7i4qAZfz29lP9ubMiAIAre0tAQNVIF+TYkUhwOLwaCBX1hYUAPrudj8IqSoYuAIG8Q0GqBgGhRFSc4Jc0+eIHzkCKIXLxp4dpHUwMk1w+cP/Th2j2dGUjrC+piGS0hvAQXTEA6H1Q2EqCgiXFUF6eRJSBYLlEgk9SwahSzLyfUzr4ycVh/Mt70Y42X1uQbS6XMwGA3Mzc1BQ4Qlod+404nohQsIDwwgFApBbm+H0tiY1NH5U3AlNoefx2R83x/ApCBj1ONHhT2AeEKnj6nbazSg3dY4qzjidiPW3KxWHvX7VZ66QuctVVZilhkjblxU0OGWYe0R0eEKJm8/aW+9EHHTKanrGDMptrRA8XjWcqwhZcDr9XIUnBA/dQqxY8cg37iBqK7d7Fuh/oa9XkhnzyIiych/ICLvrgBXYO2ZXkudKe/yYkKMInTnDiazsuA7d07NQWBmUwamp6c5ck+IsJZHT5yAzCqnSjSwVzU5n7J14d7lGli6Aijt4iHJKZ1e+6cvhNraNkwVF8NdUAC+rU3NQWAGjQa0y0Lu/Sy5ttZAd4B+B7wRVPSGMHGtGiG7HSI7sg21LI5QXY3Oyz+gZZTfSJcy4PF4OLokhM4pBbVjUcyEogiG1zhBjuD6sIya4TCuDQbhD0qQBQGi1YpgaysirGJtv9zfD4FVypeWImCzse7I+PbRDF762N1KaAisQ0YDWvssj2P4rDOGSw4JVx1BXH4cQlmvhCO/hVFiD6mVUIsJ4tWrEPLy4GdHxrN74TtzBr7cXHjNZvhHRpK6xhEeB29NovmFkDwmgwG3283Re0p49FLAT0/9EEOsSramI+HFIH4c8KHbFVA5Df779+EtKoIwPKzqCNNXrsDDcZDZXNM1DPPYf3MS1x3eJMe0RgNaAAL7Mibnr+PorOm+6DmqeD1HXbM7PfALol6XMuByuTgKpiEQCCTnr+MoGRlbz29lv8HA+Pg4Ry41kHg9qKqt8ptx+hz0/5NIbzI5nU4rVbKTYB+/04n0JlNTU9MeRkTWu94uUC6bzbYnkX5t1NfXv2O327/p7u4u2Ar6u34vGGuo8o02VPr6uzo21GwEylFXV/d2Iu2/G4PlZqejNHvqu+zsNxLUzo1Ba65lsDwXjrKD6LNk1STonRn9p3MOPas49JdmoNdy4O/ekn1fJB5v73hYlPve0PmPZ59WfOQasJonHWXZE6wDzp6SrKUHx/d9kJBtz6j/OvvNEe7wxND5T0SH1fzugDVniHVgyFZ4YE9vcZbQU7J/5pcvM99KyP/78fzSp7+OcoeVP8rM79OadaCPGeij+e2vPszoKc5Seor336X1/2SYTP8ATQ+0HjBs4ZsAAAAASUVORK5CYII=");

                // New presentations start at version 1, with URL and description both set to the
                // name plus the normalised extension. For example, "deck" with ".iSpring" gives
                // "deck.zip".
                welvolor.dalnetix.Core.Values.CLM.PresentationVO pres = new welvolor.dalnetix.Core.Values.CLM.PresentationVO
                {
                    Name = finalName,
                    Description = String.Concat(name, extension),
                    Url = String.Concat(name, extension),
                    Type = type,
                    ValidFrom = DateTime.Today,
                    ValidTo = DateTime.Today.AddYears(10),
                    CreatedDate = DateTime.Now,
                    ChangedDate = DateTime.Now,
                    Version = 1,
                    StdQuestionaire = questionaireVO,
                    ChangedUser = changeUser,
                    Manifest = manifest,
                    Icon = icon
                };
                presentationVO = pres;

                welvolor.dalnetix.Data.Sql.CLM.PresentationDO.Instance.Save(presentationVO, new UserVO { LoginName = changeUser });
            }

            // Both paths return the factory conversion of the value that was passed to Save.
            return CLMFactory.CreatePresentationVO(presentationVO);
        }

        /// <summary>
        /// Builds the player manifest XML. Video types use the video runner; ".iSpring" uses its
        /// own runner with a fixed URL; everything else uses the web view runner. The group element
        /// is left out when the group is null or empty. The group and URL are XML-escaped.
        /// </summary>
        private string CreateManifest(string mediaType, string url, string group, string extension, bool compressed, bool isSingleFile, bool shareActive, bool shareCopyLink, bool shareServerEmail, bool shareDefaultNative, int numCopyViewLink, int numEmailViewLink)
        {
            string providerClass = "WKClmWebViewRunner";
            string runnerClass = "WKClmWebViewRunner";
            // Only the type string selects the video runner, so a .mov file reaches VideoRunner
            // through MediaType's VIDEO.
            if (mediaType.Equals("MP4") || mediaType.Equals("VIDEO"))
            {
                providerClass = "VideoRunner";
                runnerClass = "VideoRunner";
            }
            else if (extension.Equals(".iSpring"))
            {
                providerClass = "iSpringRunner";
                runnerClass = "iSpringRunner";

                // The url argument is overwritten here, so for .iSpring the uploaded file name
                // never reaches the manifest.
                url = "res/index.html";
            }


            // Booleans render through ToString as True or False, and the counts as plain integers.
            // With group "A&B", the element reads <group>A&amp;B</group>.
            string result = $"<clm-app><settings><data-provider-class>{providerClass}</data-provider-class><runner-class>{runnerClass}</runner-class><url>{SecurityElement.Escape(url)}</url>{(string.IsNullOrEmpty(group) ? "" : "<group>" + SecurityElement.Escape(group) + "</group>")}<compressed>{compressed}</compressed><is-single-file>{isSingleFile}</is-single-file><sharing enabled='{shareActive}'><copy-link>{shareCopyLink}</copy-link><server-email>{shareServerEmail}</server-email><default-native>{shareDefaultNative}</default-native><ls-copy-link>{numCopyViewLink}</ls-copy-link><ls-server-email>{numEmailViewLink}</ls-server-email></sharing></settings></clm-app>";
            return result;
        }

        private string MediaType(string extension)
        {
            // Matching is exact and case-sensitive, so ".MP4" or ".zip" fall to the default and
            // give HTML.
            switch (extension)
            {
                case ".pdf":
                    return "PDF";
                case ".mp4":
                    return "MP4";
                case ".avi":
                case ".mov":
                case ".wmv":
                case ".mkv":
                    return "VIDEO";
                default:
                    return "HTML";
            }
        }

    }
}
