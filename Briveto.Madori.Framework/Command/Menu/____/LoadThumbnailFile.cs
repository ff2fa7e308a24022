/*
 * Defines a class whose only member is an empty parameterless constructor.
 */
namespace Briveto.Madori.Framework.Command.Menu.ファイル
{
    class LoadThumbnailFile
    {
        public LoadThumbnailFile()
        {

        }
    }
}
