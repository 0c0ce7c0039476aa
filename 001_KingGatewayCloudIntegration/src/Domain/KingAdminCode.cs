namespace King.Gateway.CloudIntegration.Domain
{
    /// <summary>
    /// The code of a King administration (database), e.g. "QSysteem".
    /// </summary>
    public class KingAdminCode
    {
        private readonly string _adminCode;

        public KingAdminCode(string adminCode)
        {
            _adminCode = adminCode;
        }

        public override string ToString() => _adminCode;
    }
}
