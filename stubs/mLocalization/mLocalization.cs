// Stand-in for the mLocalization asset, not the product: LeaderboardController has
// `using mLocalization;` and uses nothing from it, so the namespace stands empty.
// This file is compiled with src/ (see src/NippyCats.csproj).
namespace mLocalization
{
}
