/*
 * Contract for a cancellable progress display. Title and ProgressInfo have setters only, so
 * callers can assign them but never read them back.
 */
namespace Common.Interfaces 
{
    public interface IProgressable
    {
        bool Cancel { get; set; }

        string Title
        {
            set;
        }

        string ProgressInfo 
        {
            set;
        }

        void Init(int maximum, string progressInfo);
        void SetMax();
        void PerformStep();
        void StopAndClose();
    }
}
