/*
 * Tree node view model holding a value and its child nodes, with an expand flag that starts true
 * and raises change notifications.
 */
using System.Collections.Generic;
using System.Linq;
using ReactiveUI;

namespace dalnetix.Client.Presentation.Shared
{
    public class Node<T> : BaseViewModel
    {
        public Node(T value, IEnumerable<Node<T>> children)
        {
            Value = value;
            // ToList copies the sequence, so later changes to the source are not seen.
            Children = children.ToList();
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            set => this.RaiseAndSetIfChanged(ref _isExpanded, value);
        }

        public T Value { get; private set; }

        public IList<Node<T>> Children { get; private set; }

        bool _isExpanded = true;
    }

}
