/*
 * Plain holder for one course: display name, id text and classroom URL.
 */
namespace Browser
{
    public class Course
    {
        public Course() { }

        public string Name { get; set; }

        public string Id { get; set; }

        public string Url { get; set; }
    }
}
