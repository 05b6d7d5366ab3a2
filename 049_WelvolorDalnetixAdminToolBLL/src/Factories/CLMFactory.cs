/*
 * Converts CLM presentation proxies, and the per-attribute data records tied to them, into admin
 * tool VOs using static methods that return null for a null argument. A presentation keeps only
 * the size of its data payload, and its standard questionnaire is converted by
 * QuestionaireCreatorFactory.
 */
using Welvolor.Dalnetix.AdminTool.VO.CLM;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    public class CLMFactory
    {
        public static PresentationVO CreatePresentationVO(welvolor.dalnetix.Core.Values.CLM.PresentationVO proxyObject)
        {
            if (proxyObject == null) return null;
            // DataSizeValue holds the payload length, or 0 when Data is null, so a 2048-element
            // payload gives 2048; the payload itself is not copied.
            PresentationVO result = new PresentationVO(proxyObject.Id)
            {
                Name = proxyObject.Name,
                Type = proxyObject.Type,
                DataSizeValue = proxyObject.Data?.Length ?? 0,
                Url = proxyObject.Url,
                Version = proxyObject.Version,
                Description = proxyObject.Description,
                Icon = proxyObject.Icon,
                Manifest = proxyObject.Manifest,
                Questionaire = QuestionaireCreatorFactory.CreateATQuestionaireVO(proxyObject.StdQuestionaire)
            };

            return result;
        }

        public static PresentationDataVO CreatePresentationDataVO(welvolor.dalnetix.Core.Values.CLM.PresentationDataVO proxyObject)
        {
            if (proxyObject == null) return null;
            // Every field is copied one to one, including PresentationId and PresentationVersion,
            // which tie the record to a specific presentation version.
            PresentationDataVO result = new PresentationDataVO(proxyObject.Id)
            {
                ActionType = proxyObject.ActionType,
                AttributeKey = proxyObject.AttributeKey,
                AttributeName =proxyObject.AttributeName,
                AttributeType = proxyObject.AttributeType,
                FrameKey = proxyObject.FrameKey,
                GroupKey = proxyObject.GroupKey,
                PresentationId = proxyObject.PresentationId,
                PresentationVersion = proxyObject.PresentationVersion,
                QuestionKey = proxyObject.QuestionKey
            };

            return result;
        }
    }
}
