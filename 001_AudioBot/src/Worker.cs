/*
 * Base for jobs whose Process does the work and reports progress to the given ProgressForm.
 */
namespace AudioBot
{
    public abstract class Worker
    {
        public abstract void Process(ProgressForm progressForm);
    }
}
