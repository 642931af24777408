/*
 * Holds one process-wide InsuranceContext, whose InsuranceSetting carries the active insurance
 * configuration once it has been assigned.
 */
namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance
{
    public class InsuranceContext
    {
        private InsuranceContext()
        {
        }
        
        private static InsuranceContext instance;
        private static readonly object syncObject = new object();

        public static InsuranceContext Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock after creation, and the
                // inner one stops two threads that both saw null from each creating an instance.
                if (instance == null)
                {
                    lock (syncObject)
                    {
                        if (instance == null)
                        {
                            instance = new InsuranceContext();
                        }
                    }
                }
                return instance;
            }
        }
        /// <summary>
        /// LocalAPI 配置信息
        /// </summary>
        public InsuranceContextInfo InsuranceSetting { get; set; }
    }
}
