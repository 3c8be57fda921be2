/*
 * Data class for one employee's salary amount over a date range.
 */
namespace UnknownProject
{
    
    public class Salary
    {
        public int Salary_Id { get; set; }
        
        
        public float Amount { get; set; }
        
        
        public System.DateTime Start_Date { get; set; }
        
        
        public System.DateTime End_Date { get; set; }
		
        
        /// <summary>
        /// Holds the Employee object rather than its integer id.
        /// </summary>
        public Employee Employee_Id { get; set; }
    }
}
