/*
 * Maps a numeric drawing type to a new database: 0 and 2 give an ElemDB, 1 gives a GridDB, and any
 * other value throws ArgumentException.
 */
namespace Briveto.Madori.DB
{
    public class DBFactory
    {
        public BaseDB CreateDB(int dbType)
        {
            switch (dbType)
            {
                case 0:
                    return new ElemDB();
                case 1:
                    return new GridDB();
                case 2:
                    return new ElemDB();
                default:
                    throw new System.ArgumentException();
            }
        }

    }


}
