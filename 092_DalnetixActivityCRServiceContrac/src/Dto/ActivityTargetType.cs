namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    /// <summary>
    /// Codes of ActivityTargetDto.SubjectType: a person (or one of its workplaces) or an
    /// institution; the same codes the forms keep for their supplier.
    /// </summary>
    public static class ActivityTargetType
    {
        public const int Person = 10;

        public const int Institution = 12;
    }
}
