// Stand-in for FFImageLoading's ImageService and Configuration (no registry serves FFImageLoading): the service keeps
// the configuration it is initialized with; there is no loading or caching to configure.
namespace FFImageLoading.Config
{
    public class Configuration
    {
        public bool FadeAnimationEnabled { get; set; } = true;

        public bool FadeAnimationForCachedImages { get; set; } = true;
    }
}

namespace FFImageLoading
{
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();

        public Config.Configuration Config { get; private set; } = new Config.Configuration();

        public void Initialize(Config.Configuration configuration)
        {
            Config = configuration;
        }
    }
}
