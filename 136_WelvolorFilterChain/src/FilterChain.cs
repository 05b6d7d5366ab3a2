/*
 * Runs an ordered list of filters over one value passed by reference, so each filter sees the
 * changes made by earlier ones. For each filter it raises a cancellable before-event and then a
 * started event, runs the filter, and finally raises a processed event carrying the outcome. The
 * overall result is true only when every filter reached succeeded, and cancelled filters count as
 * failures.
 */
namespace Welvolor.FilterChain
{
    public class FilterChain<T> : List<IFilter<T>>
    {
        public event EventHandler<BeforeFilterProcessingStartedEventArgs>?
            BeforeFilterProcessingStarted;
        protected virtual void OnBeforeFilterProcessingStarted(BeforeFilterProcessingStartedEventArgs e)
        {
            BeforeFilterProcessingStarted?.Invoke(this, e);
        }

        public event EventHandler<FilterProcessingStartedEventArgs>? FilterProcessingStarted;
        protected virtual void OnFilterProcessingStarted(FilterProcessingStartedEventArgs e)
        {
            FilterProcessingStarted?.Invoke(this, e);
        }


        public event EventHandler<FilterProcessedEventArgs>? FilterProcessed;
        protected virtual void OnFilterProcessed(FilterProcessedEventArgs e)
        {
            FilterProcessed?.Invoke(this, e);
        }



        /// <summary>
        /// Process all handlers
        /// </summary>
        /// <param name="data"></param>
        /// <param name="stopOnFailure"></param>
        /// <returns></returns>
        public virtual bool Process(ref T data, bool stopOnFailure)
        {
            // An empty chain returns true.
            var res = true;

            foreach (var filter in this)
            {
                bool thisRes = false;

                var filterTypeName = filter.GetType().ToString();
                var filterName = filter.Name;
                var filterProcessedEventArgs =
                    new FilterProcessedEventArgs(filterTypeName, filterName);
                
                var beforeFilterProcessingStartedEventArgs =
                    new BeforeFilterProcessingStartedEventArgs(filterTypeName, filterName);

                OnBeforeFilterProcessingStarted(beforeFilterProcessingStartedEventArgs);

                // When Cancel is set, neither the started event nor the filter itself runs, and
                // thisRes stays false.
                if (!beforeFilterProcessingStartedEventArgs.Cancel)
                {
                    OnFilterProcessingStarted(
                        new FilterProcessingStartedEventArgs(filterTypeName, filterName));

                    if (filter.Process(ref data))
                    {
                        thisRes = true;
                    }
                }
                else
                    filterProcessedEventArgs.Cancelled = true;

                // Once any filter fails or is cancelled, res stays false even if later filters
                // succeed.
                res &= thisRes;
                filterProcessedEventArgs.Successful = thisRes;

                OnFilterProcessed(filterProcessedEventArgs);

                // Check if execution is continue
                if (stopOnFailure && !thisRes)
                {
                    // With stopOnFailure, a failed or cancelled filter still gets its processed
                    // event before the loop ends.
                    break;
                }
            }

            return res;
        }

        /// <summary>
        /// Process all handlers
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public virtual bool Process(ref T data)
        {
            // Runs every filter regardless of earlier failures.
            return this.Process(ref data, false);
        }
    }
}
