/*
 * Contract for beginning a unit of work, with a settable shared Instance.
 */
namespace dalnetix.Client.Presentation.Shared
{
    public interface IUnitOfWorkScope
    {
        void Begin();

        public static IUnitOfWorkScope Instance { get; set; }

    }

}
