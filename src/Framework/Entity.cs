namespace PELDEBEX.Client.Framework
{
    public enum EntityType
    {
        Contact,
        Company,
        Project
    }

    public static class Entity
    {
        /// <summary>
        /// The display name of an entity kind, singular or plural.
        /// </summary>
        public static string GetEntityName(EntityType entityType, bool singular, bool lowerCase)
        {
            string name;
            switch (entityType)
            {
                case EntityType.Company:
                    name = singular ? "Company" : "Companies";
                    break;
                case EntityType.Project:
                    name = singular ? "Project" : "Projects";
                    break;
                // Contact and any value outside the enum both give "Contact".
                default:
                    name = singular ? "Contact" : "Contacts";
                    break;
            }
            // The lower-case forms appear in paste texts such as "1 contact linked".
            return lowerCase ? name.ToLower() : name;
        }
    }
}
