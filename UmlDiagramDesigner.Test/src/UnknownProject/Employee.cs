/*
 * Plain data class for an employee record holding identifiers, name parts, a start date and a
 * social security number.
 */
namespace UnknownProject
{
    public class Employee
    {
        public int Employee_Id { get; set; }
        
        
        public long Employee_Number { get; set; }
        
        
        public string Given_Name { get; set; }
        
        
        public string Middle_Name { get; set; }
        
        
        public string Surname { get; set; }
        
        
        /// <summary>
        /// DateTime is a value type, so an unset start date is DateTime.MinValue, not null.
        /// </summary>
        public System.DateTime Start_Date { get; set; }
        
        
        public string Social_Security_Number { get; set; }
    }
}
