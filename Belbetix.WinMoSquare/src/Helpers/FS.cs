/*
 * Lets display code pull nested fields from User, Venue, CheckIn, Score and Badge objects without
 * a null check at each level. Compound getters chain the simpler ones, so
 * UserGetCheckInGetVenueGetName walks user, then checkin, then venue, then name, and gives null at
 * the first missing link. Has tests on strings treat empty the same as null, and tests on lists
 * also need at least one item. None of the methods change the entities they read.
 */
using Belbetix.WinMoSquare.Entities;

namespace Belbetix.WinMoSquare.Helpers
{
    /// <summary>
    /// Null-safe reads of the API entities: a getter gives null (or the default) where a part is
    /// missing, and a Has... test tells whether the part is there.
    /// </summary>
    public static class FS
    {
        #region User

        public static string UserGetId(User user)
        {
            return user == null ? null : user.id;
        }

        public static string UserGetFirstName(User user)
        {
            return user == null ? null : user.firstname;
        }

        public static string UserGetLastName(User user)
        {
            return user == null ? null : user.lastname;
        }

        public static string UserGetPhone(User user)
        {
            return user == null ? null : user.phone;
        }

        public static string UserGetEmail(User user)
        {
            return user == null ? null : user.email;
        }

        public static string UserGetPhoto(User user)
        {
            return user == null ? null : user.photo;
        }

        /// <summary>
        /// False for a null user, a null photo and an empty photo string alike.
        /// </summary>
        public static bool UserHasPhoto(User user)
        {
            return !string.IsNullOrEmpty(UserGetPhoto(user));
        }

        /// <summary>
        /// A badge list that is present but empty counts as no badges.
        /// </summary>
        public static bool UserHasBadges(User user)
        {
            return user != null && user.badges != null && user.badges.Count > 0;
        }

        public static bool UserHasCheckIn(User user)
        {
            return user != null && user.checkin != null;
        }

        /// <summary>
        /// Each step short-circuits, so a null user or check-in is never dereferenced.
        /// </summary>
        public static bool UserHasCheckInHasVenue(User user)
        {
            return UserHasCheckIn(user) && user.checkin.venue != null;
        }

        public static string UserGetCheckInGetCreatedDate(User user)
        {
            return UserHasCheckIn(user) ? user.checkin.created : null;
        }

        /// <summary>
        /// Gives null when any link from user to venue is missing, which lets the name and address
        /// getters below pass the result straight on.
        /// </summary>
        public static Venue UserGetCheckInGetVenue(User user)
        {
            return UserHasCheckInHasVenue(user) ? user.checkin.venue : null;
        }

        public static string UserGetCheckInGetVenueGetName(User user)
        {
            // Example: a user whose checkin has no venue gives null here, because VenueGetName
            // accepts the null venue.
            return VenueGetName(UserGetCheckInGetVenue(user));
        }

        public static string UserGetCheckInGetVenueGetAddress(User user)
        {
            return VenueGetAddress(UserGetCheckInGetVenue(user));
        }

        #endregion

        #region Venue

        public static bool VenueHasName(Venue venue)
        {
            return !string.IsNullOrEmpty(VenueGetName(venue));
        }

        public static string VenueGetName(Venue venue)
        {
            return venue == null ? null : venue.name;
        }

        public static bool VenueHasAddress(Venue venue)
        {
            return !string.IsNullOrEmpty(VenueGetAddress(venue));
        }

        public static string VenueGetAddress(Venue venue)
        {
            return venue == null ? null : venue.address;
        }

        public static bool VenueHasCrossStreet(Venue venue)
        {
            return !string.IsNullOrEmpty(VenueGetCrossStreet(venue));
        }

        public static string VenueGetCrossStreet(Venue venue)
        {
            return venue == null ? null : venue.crossstreet;
        }

        public static bool VenueHasCity(Venue venue)
        {
            return !string.IsNullOrEmpty(VenueGetCity(venue));
        }

        public static string VenueGetCity(Venue venue)
        {
            return venue == null ? null : venue.city;
        }

        public static bool VenueHasState(Venue venue)
        {
            return !string.IsNullOrEmpty(VenueGetState(venue));
        }

        public static string VenueGetState(Venue venue)
        {
            return venue == null ? null : venue.state;
        }

        public static bool VenueHasZip(Venue venue)
        {
            return !string.IsNullOrEmpty(VenueGetZip(venue));
        }

        public static string VenueGetZip(Venue venue)
        {
            return venue == null ? null : venue.zip;
        }

        public static bool VenueHasPhone(Venue venue)
        {
            return !string.IsNullOrEmpty(VenueGetPhone(venue));
        }

        public static string VenueGetPhone(Venue venue)
        {
            return venue == null ? null : venue.phone;
        }

        /// <summary>
        /// Returns the raw distance string, and no Has test exists for it.
        /// </summary>
        public static string VenueGetDistance(Venue venue)
        {
            return venue == null ? null : venue.distance;
        }

        public static bool VenueHasStats(Venue venue)
        {
            return venue != null && venue.stats != null;
        }

        /// <summary>
        /// Zero covers both missing stats and a real count of zero; VenueHasStats tells the two
        /// apart.
        /// </summary>
        public static int VenueGetStatsGetCheckIns(Venue venue)
        {
            return VenueHasStats(venue) ? venue.stats.checkins : 0;
        }

        public static bool VenueHasStatsHasBeenHere(Venue venue)
        {
            return VenueHasStats(venue) && venue.stats.beenhere != null;
        }

        /// <summary>
        /// Missing stats or a missing beenhere both read as false, the same as not having been
        /// there.
        /// </summary>
        public static bool VenueGetStatsGetBeenHereGetMe(Venue venue)
        {
            return VenueHasStatsHasBeenHere(venue) && venue.stats.beenhere.me;
        }

        #endregion

        #region CheckIn

        public static string CheckInGetDisplay(CheckIn checkIn)
        {
            return checkIn == null ? null : checkIn.display;
        }

        public static string CheckInGetCreatedDate(CheckIn checkIn)
        {
            return checkIn == null ? null : checkIn.created;
        }

        public static bool CheckInHasMessage(CheckIn checkIn)
        {
            return !string.IsNullOrEmpty(CheckInGetMessage(checkIn));
        }

        public static string CheckInGetMessage(CheckIn checkIn)
        {
            return checkIn == null ? null : checkIn.message;
        }

        /// <summary>
        /// Null when the check-in, its venue or the venue's name is missing.
        /// </summary>
        public static string CheckInGetVenueGetName(CheckIn checkIn)
        {
            return checkIn == null ? null : VenueGetName(checkIn.venue);
        }

        public static string CheckInGetUserGetId(CheckIn checkIn)
        {
            return checkIn == null ? null : UserGetId(checkIn.user);
        }

        public static string CheckInGetUserGetPhoto(CheckIn checkIn)
        {
            return checkIn == null ? null : UserGetPhoto(checkIn.user);
        }

        /// <summary>
        /// False when the check-in or user is missing, or when the photo is null or empty.
        /// </summary>
        public static bool CheckInHasUserHasPhoto(CheckIn checkIn)
        {
            return checkIn != null && UserHasPhoto(checkIn.user);
        }

        public static bool CheckInHasMayor(CheckIn checkIn)
        {
            return checkIn != null && checkIn.mayor != null;
        }

        /// <summary>
        /// The mayor's check-in count is a string here, so an empty string counts as no count.
        /// </summary>
        public static bool CheckInHasMayorHasCheckIn(CheckIn checkIn)
        {
            return CheckInHasMayor(checkIn) && !string.IsNullOrEmpty(checkIn.mayor.checkins);
        }

        /// <summary>
        /// Unlike the test above, this getter returns an empty string unchanged rather than
        /// treating it as absent.
        /// </summary>
        public static string CheckInGetMayorGetCheckIn(CheckIn checkIn)
        {
            return CheckInHasMayor(checkIn) ? checkIn.mayor.checkins : null;
        }

        public static string CheckInGetMayorGetMessage(CheckIn checkIn)
        {
            return CheckInHasMayor(checkIn) ? checkIn.mayor.message : null;
        }

        /// <summary>
        /// True only when the scoring list holds at least one entry.
        /// </summary>
        public static bool CheckInHasScoring(CheckIn checkIn)
        {
            return checkIn != null && checkIn.scoring != null && checkIn.scoring.Count > 0;
        }

        #endregion

        #region Score

        /// <summary>
        /// Points are a string; an empty string counts as no points.
        /// </summary>
        public static bool ScoreHasPoints(Score score)
        {
            return !string.IsNullOrEmpty(ScoreGetPoints(score));
        }

        public static string ScoreGetPoints(Score score)
        {
            return score == null ? null : score.points;
        }

        public static string ScoreGetMessage(Score score)
        {
            return score == null ? null : score.message;
        }

        #endregion

        #region Badge

        /// <summary>
        /// This test reads the icon field directly, and there is no matching icon getter.
        /// </summary>
        public static bool BadgeHasIcon(Badge badge)
        {
            return badge != null && !string.IsNullOrEmpty(badge.icon);
        }

        public static string BadgeGetName(Badge badge)
        {
            return badge == null ? null : badge.name;
        }

        public static string BadgeGetDescription(Badge badge)
        {
            return badge == null ? null : badge.description;
        }

        #endregion
    }
}
