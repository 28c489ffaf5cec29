// Stand-in for System.Windows.Interactivity.Behavior<T> of the Blend SDK, which no package registry here serves:
// a behaviour of one object of type T. Attach and Detach call OnAttached and OnDetaching, which subclasses override.
namespace System.Windows.Interactivity
{
    public abstract class Behavior<T> where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        public void Attach(T associatedObject)
        {
            AssociatedObject = associatedObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }
}
