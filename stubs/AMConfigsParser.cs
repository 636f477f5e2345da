// Replacement of the AM SDK's build-config reader (AMConfigsParser): reads the build config JSON
// shipped as the resource "AMBuildConfig" (src/Resources/AMBuildConfig.json) with System.Text.Json.
using System;
using System.Text.Json;
using UnityEngine;

namespace AMConfigsParser
{
    /// <summary>What the build is: platform, payment ("free"/"pro"), store id, everything unlocked.</summary>
    public class AMBuildParams
    {
        public string platform;
        public string payment;
        public string innerID;
        public bool unlock;
    }

    /// <summary>Where the banner sits: x "left"/"center"/"right", y "top"/"bottom".</summary>
    public class AMBannerPosition
    {
        public string x;
        public string y;
    }

    public class AMProjectInfo
    {
        public AMBannerPosition bannerPosition;
    }

    public static class AMParseJsonConfig
    {
        private const string ConfigResource = "AMBuildConfig";

        private static AMBuildParams buildParams;
        private static AMProjectInfo projectInfo;

        public static AMBuildParams GetAMBuildParams()
        {
            if (buildParams == null)
            {
                buildParams = Parse<AMBuildParams>();
            }
            return buildParams;
        }

        public static AMProjectInfo GetAMProjectInfo()
        {
            if (projectInfo == null)
            {
                projectInfo = Parse<AMProjectInfo>();
                if (projectInfo.bannerPosition == null)
                {
                    projectInfo.bannerPosition = new AMBannerPosition();
                }
            }
            return projectInfo;
        }

        private static T Parse<T>()
        {
            TextAsset config = Resources.Load<TextAsset>(ConfigResource);
            if (config == null)
            {
                throw new InvalidOperationException("Build config resource '" + ConfigResource + "' not found");
            }
            JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
            return JsonSerializer.Deserialize<T>(config.text, options);
        }
    }
}
