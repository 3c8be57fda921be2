/*
 * Data class linking one phone entry to an employee.
 */
namespace UnknownProject
{
    
    public class Phone
    {
        public string Phone_Id { get; set; }
        
        
        public int Phone_Number { get; set; }
        
        
        /// <summary>
        /// Holds the Employee object itself.
        /// </summary>
        public Employee Employee_Id { get; set; }
    }
}
