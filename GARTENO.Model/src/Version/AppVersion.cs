/*
 * Holds an application version of the form major.minor.update.target.image, with an optional
 * milestone or release-candidate suffix and a build date. Strings are parsed with a regex whose
 * named groups are built from the property names, so the group names and property names stay in
 * step. The display strings rebuild the same shape from the parts. CopyFrom and GetCopy duplicate
 * a version, copying the build date's values into the target's own BuildDate.
 */
using System;
using System.Text.RegularExpressions;

namespace GARTENO.Model.Version
{
    public class AppVersion
    {
        public int AppMajor { get; set; }
        public int AppMinor { get; set; }
        public int AppUpdate { get; set; }
        public TargetValues AppTarget { get; set; }

        public string ControllerImage { get; set; }
        public string MilestoneRC { get; set; }

        public BuildDate AppBuildDate { get; protected set; }

        public string NoImageString =>
            $"{AppMajor}." +
            $"{AppMinor}." +
            $"{AppUpdate}." +
            $"{AppTarget.ToVersionStr()}";

        public string NoMilestoneString
        {
            get
            {
                string value = $"{NoImageString}";
                // Appends the image only when it has non-space text, giving for example
                // "2.5.0.3.IMG1".
                if (!string.IsNullOrEmpty(ControllerImage) && !string.IsNullOrWhiteSpace(ControllerImage))
                    value += $".{ControllerImage}";
                return value;
            }
        }

        public string FullVersionString
        {
            get
            {
                string value = $"{NoMilestoneString}";
                if (!string.IsNullOrEmpty(MilestoneRC) && !string.IsNullOrWhiteSpace(MilestoneRC))
                    value += $".{MilestoneRC}";
                return value;
            }
        }

        public AppVersion()
        {
            AppBuildDate = new BuildDate();
        }

        /// <summary>
        /// Returns null when the text does not match. Otherwise the build date comes from
        /// buildDateString, or from the current local date when that is null.
        /// </summary>
        public static AppVersion ParseFrom(string fullVersionString, string buildDateString = null)
        {
            AppVersion version = ParseVersionFrom(fullVersionString);
            if (version != null)
                version.AppBuildDate = new BuildDate(buildDateString);
            return version;
        }

        private static AppVersion ParseVersionFrom(string fullVersionString)
        {
            // The 150 ms timeout makes a slow match throw RegexMatchTimeoutException instead of
            // running on.
            Regex expr = new Regex(GetVersionRegExp(), RegexOptions.CultureInvariant, TimeSpan.FromMilliseconds(150));

            Match m = expr.Match(fullVersionString);
            // The pattern is not anchored, so a match may lie inside a longer string and the text
            // around it is ignored.
            if (!m.Success)
            {
                Console.WriteLine($"AppVersion: {fullVersionString} -> match was not successful!");
                return null;
            }

            // These lookups work because GetVersionRegExp named each group with the same nameof
            // values.
            string major = m.Groups[nameof(AppMajor)].Value;
            string minor = m.Groups[nameof(AppMinor)].Value;
            string update = m.Groups[nameof(AppUpdate)].Value;
            string target = m.Groups[nameof(AppTarget)].Value;

            string image = m.Groups[nameof(ControllerImage)].Value;
            string mrc = m.Groups[nameof(MilestoneRC)].Value;

            var version = new AppVersion
            {
                AppMajor = major.ToAppMajor(),
                AppMinor = minor.ToAppMinor(),
                AppUpdate = update.ToAppUpdate(),
                AppTarget = target.ToAppTarget(),
                ControllerImage = image,
                MilestoneRC = mrc,
            };

            return version;
        }

        private static string GetVersionRegExp()
        {
            string major  = nameof(AppMajor).ToNamedGroupRegExp();
            string minor  = nameof(AppMinor).ToNamedGroupRegExp();
            string update = nameof(AppUpdate).ToNamedGroupRegExp();
            string target = nameof(AppTarget).ToNamedGroupRegExp();

            string image = nameof(ControllerImage).ToNamedGroupRegExp();
            // \w does not match a dot, so each group stops at the next dot. The milestone group
            // must start with M or RC followed by at least one word character, such as M2 or RC1,
            // and it captures the prefix too.
            string mrc   = nameof(MilestoneRC).ToNamedGroupRegExp(prefix: "(M|RC)");  // Milestone 'M' or release candidate 'RC'

            string dot = @"\.";

            // For "2.5.0.3.IMG1.RC1" the groups are 2, 5, 0, 3, IMG1 and RC1. Without the suffix
            // MilestoneRC is empty, and the image part is required.
            string fullRegExp = $"{major}" + $"{dot}" + $"{minor}" + $"{dot}" + $"{update}" + $"{dot}" + $"{target}" + $"{dot}" + $"{image}" + $"({dot}{mrc})?";

            return fullRegExp;
        }

        public string ToString(bool includeYearMonthDayBuild = false)
        {
            string version = FullVersionString;
            // Appends the build date as eight yymmddbb digits after a dot.
            if (includeYearMonthDayBuild)
                version += $".{AppBuildDate.ToString()}";

            return version;
        }

        /// <summary>
        /// When the string does not parse, CopyFrom receives null and this version stays unchanged.
        /// </summary>
        public void UpdateFrom(string productVersion, string buildDateString)
        {
            AppVersion appVersion = ParseFrom(productVersion, buildDateString);

            CopyFrom(appVersion);
        }

        /// <summary>
        /// Returns this so a copy can be chained, as GetCopy does.
        /// </summary>
        public AppVersion CopyFrom(AppVersion version)
        {
            if (version == null)
            {
                return this;
            }

            AppMajor = version.AppMajor;
            AppMinor = version.AppMinor;
            AppUpdate = version.AppUpdate;
            AppTarget = version.AppTarget;             
            ControllerImage = version.ControllerImage; 
            MilestoneRC = version.MilestoneRC;         

            // Copies values into the existing BuildDate instead of sharing the other's instance,
            // so a later change to one version's date does not affect the other.
            AppBuildDate.CopyFrom(version.AppBuildDate); 

            return this;
        }

        public AppVersion GetCopy()
        {
            // The new instance's build date starts at today and is then overwritten by the copy.
            return new AppVersion().CopyFrom(this);
        }
    }
}
