/*
 * Holds the project-relative path to Unity's package manifest.
 */
using Newtonsoft.Json;

namespace Evmeno
{
    public static class ManifestJson_C
    {
        const string ManifestPath = "Packages/manifest.json";
    }
}
