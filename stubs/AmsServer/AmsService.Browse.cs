// Stand-in for the AMS management server (see AmsServer.cs): the browse contract.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using EltaTo.AMS.ClientTools.CybevanServerMgmtSvc;
using EltaTo.Media.Generic;
using EltaTo.Media.Video;

namespace Stubs.AmsServer
{
    public partial class AmsService : IMgrVBrowseContract
    {
        #region Rules

        /// <summary>
        /// A program passes when it has the category and genre (when given), each participation,
        /// each search term in its title (any case), the series (when not empty), a rating at or
        /// above the filter (None: any) and the visibility (null: any).
        /// </summary>
        private static bool Passes(VProgram p, string category, string genre, Participation[] participants, string[] searchTerms, Guid seriesGuid, AudienceRating ratingFilter, bool? visible)
        {
            if (!string.IsNullOrEmpty(category) && !p.Categories.Any(c => Same(c.Name, category)))
                return false;
            if (!string.IsNullOrEmpty(genre) && !p.Genres.Any(g => Same(g.Name, genre)))
                return false;
            if (participants != null && !participants.All(w => p.Participants.Any(i => Same(i.Part.Display, w.Name) && (w.Kind == ParticipantKind.Null || w.Kind == i.Kind))))
                return false;
            if (searchTerms != null && !searchTerms.Where(t => !string.IsNullOrWhiteSpace(t)).All(t => (p.TitleDisplay ?? "").IndexOf(t.Trim(), StringComparison.OrdinalIgnoreCase) >= 0))
                return false;
            if (seriesGuid != Guid.Empty && p.Series != seriesGuid)
                return false;
            if (ratingFilter != AudienceRating.None && p.AudienceRating < ratingFilter)
                return false;
            return visible == null || p.Visible == visible;
        }

        private static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        private IEnumerable<VProgram> Passing(string category, string genre, Participation[] participants, string[] searchTerms, Guid seriesGuid, AudienceRating ratingFilter, bool? visible)
        {
            return _programs.Values.Where(p => Passes(p, category, genre, participants, searchTerms, seriesGuid, ratingFilter, visible));
        }

        /// <summary>
        /// From start, count items (0 or less: all); total is the number of all items.
        /// </summary>
        private static T[] Page<T>(IEnumerable<T> items, int start, int count, out int total)
        {
            List<T> all = items.ToList();
            total = all.Count;
            IEnumerable<T> page = all.Skip(Math.Max(start, 0));
            return (count > 0 ? page.Take(count) : page).ToArray();
        }

        /// <summary>
        /// Sorted by the member sortBy names (empty: defaultMember).
        /// </summary>
        private static IEnumerable<T> Sort<T>(IEnumerable<T> items, string sortBy, string defaultMember, bool ascending)
        {
            string member = string.IsNullOrEmpty(sortBy) ? defaultMember : sortBy;
            PropertyInfo property = typeof(T).GetProperty(member);
            if (property == null)
                throw new FaultException("No member " + member + " to sort by");
            Comparer<object> comparer = Comparer<object>.Create(CompareValues);
            return ascending ? items.OrderBy(i => property.GetValue(i), comparer) : items.OrderByDescending(i => property.GetValue(i), comparer);
        }

        private static int CompareValues(object a, object b)
        {
            if (a is string || b is string || !(a is IComparable) || b == null || a.GetType() != b.GetType())
                return string.Compare(Convert.ToString(a), Convert.ToString(b), StringComparison.OrdinalIgnoreCase);
            return ((IComparable)a).CompareTo(b);
        }

        private static string[] Names(IEnumerable<string> names, int start, int count, bool ascending, out int total)
        {
            IEnumerable<string> distinct = names.Where(n => !string.IsNullOrEmpty(n)).Distinct(StringComparer.OrdinalIgnoreCase);
            distinct = ascending ? distinct.OrderBy(n => n, StringComparer.OrdinalIgnoreCase) : distinct.OrderByDescending(n => n, StringComparer.OrdinalIgnoreCase);
            return Page(distinct, start, count, out total);
        }

        private static IEnumerable<string> ParticipantNames(IEnumerable<VProgram> programs, ParticipantKind kind)
        {
            return programs.SelectMany(p => p.Participants).Where(i => kind == ParticipantKind.Null || i.Kind == kind).Select(i => i.Part.Display);
        }

        #endregion

        #region Categories, genres, participants

        public string[] ListVCategories(out int total, int start, int count, string[] searchTerms, AudienceRating userAudienceRatingFilter, bool? visible, bool sortAscending)
        {
            lock (_lock)
                return Names(Passing(null, null, null, searchTerms, Guid.Empty, userAudienceRatingFilter, visible).SelectMany(p => p.Categories.Select(c => c.Name)), start, count, sortAscending, out total);
        }

        public int TotalVCategories()
        {
            int total;
            lock (_lock)
                Names(_programs.Values.SelectMany(p => p.Categories.Select(c => c.Name)), 0, 0, true, out total);
            return total;
        }

        public string[] ListVGenres(out int total, int start, int count, string[] searchTerms, AudienceRating userAudienceRatingFilter, bool? visible, bool sortAscending)
        {
            lock (_lock)
                return Names(Passing(null, null, null, searchTerms, Guid.Empty, userAudienceRatingFilter, visible).SelectMany(p => p.Genres.Select(g => g.Name)), start, count, sortAscending, out total);
        }

        public int TotalVGenres()
        {
            int total;
            lock (_lock)
                Names(_programs.Values.SelectMany(p => p.Genres.Select(g => g.Name)), 0, 0, true, out total);
            return total;
        }

        public string[] ListVParticipants(out int total, int start, int count, string[] searchTerms, ParticipantKind kind, AudienceRating userAudienceRatingFilter, bool? visible, bool sortAscending)
        {
            lock (_lock)
                return Names(ParticipantNames(Passing(null, null, null, searchTerms, Guid.Empty, userAudienceRatingFilter, visible), kind), start, count, sortAscending, out total);
        }

        public int TotalVParticipants(ParticipantKind kind)
        {
            int total;
            lock (_lock)
                Names(ParticipantNames(_programs.Values, kind), 0, 0, true, out total);
            return total;
        }

        #endregion

        #region Programs

        public VProgram GetVProgram(Guid guid)
        {
            VProgram program;
            lock (_lock)
                return _programs.TryGetValue(guid, out program) ? program : null;
        }

        public VProgram[] ListVPrograms(out int total, int start, int count, string category, string genre, Participation[] participants, string[] searchTerms, Guid seriesGuid, AudienceRating userAudienceRatingFilter, bool? visible, string sortBy, bool sortAscending)
        {
            lock (_lock)
                return Page(Sort(Passing(category, genre, participants, searchTerms, seriesGuid, userAudienceRatingFilter, visible), sortBy, "TitleSort", sortAscending), start, count, out total);
        }

        public VProgram[] ListVProgramsInMedium(out int total, int start, int count, string[] searchTerms, Guid mediumGuid, AudienceRating userAudienceRatingFilter, bool? visible, string sortBy, bool sortAscending)
        {
            VMedium medium;
            lock (_lock)
            {
                IEnumerable<VProgram> programs = _mediums.TryGetValue(mediumGuid, out medium) ? ProgramsOn(medium) : new VProgram[0];
                programs = programs.Where(p => Passes(p, null, null, null, searchTerms, Guid.Empty, userAudienceRatingFilter, visible));
                return Page(Sort(programs, sortBy, "TitleSort", sortAscending), start, count, out total);
            }
        }

        public VProgram[] ListVProgramsInSameMedium(out int total, int start, int count, string[] searchTerms, Guid programGuid, AudienceRating userAudienceRatingFilter, bool? visible, string sortBy, bool sortAscending)
        {
            VMedium medium;
            lock (_lock)
                medium = MediumHolding(programGuid);
            return ListVProgramsInMedium(out total, start, count, searchTerms, medium == null ? Guid.Empty : medium.Guid, userAudienceRatingFilter, visible, sortBy, sortAscending);
        }

        public int TotalVPrograms()
        {
            lock (_lock)
                return _programs.Count;
        }

        public int TotalVProgramsInSeries(Guid seriesGuid)
        {
            lock (_lock)
                return _programs.Values.Count(p => p.Series == seriesGuid);
        }

        #endregion

        #region Series

        public VSeries GetVSeries(Guid guid)
        {
            VSeries series;
            lock (_lock)
                return _series.TryGetValue(guid, out series) ? series : null;
        }

        /// <summary>
        /// The series that have a program passing the filters.
        /// </summary>
        public VSeries[] ListVSeries(out int total, int start, int count, string category, string genre, Participation[] participants, string[] searchTerms, AudienceRating userAudienceRatingFilter, bool? visible, string sortBy, bool sortAscending)
        {
            lock (_lock)
            {
                HashSet<Guid> found = new HashSet<Guid>(Passing(category, genre, participants, searchTerms, Guid.Empty, userAudienceRatingFilter, visible).Select(p => p.Series));
                return Page(Sort(_series.Values.Where(s => found.Contains(s.Guid)), sortBy, "Title", sortAscending), start, count, out total);
            }
        }

        public VSeries[] ListAllVSeries(out int total, int start, int count, string sortBy, bool sortAscending)
        {
            lock (_lock)
                return Page(Sort(_series.Values, sortBy, "Title", sortAscending), start, count, out total);
        }

        public int TotalVSeries()
        {
            lock (_lock)
                return _series.Count;
        }

        #endregion

        #region Mediums

        public VMedium GetVMedium(Guid guid)
        {
            VMedium medium;
            lock (_lock)
                return _mediums.TryGetValue(guid, out medium) ? medium : null;
        }

        public VMedium GetVMediumFromProgram(Guid programGuid)
        {
            lock (_lock)
                return MediumHolding(programGuid);
        }

        /// <summary>
        /// The mediums that hold a program passing the filters.
        /// </summary>
        public VMedium[] ListVMediums(out int total, int start, int count, string category, string genre, Participation[] participants, string[] searchTerms, AudienceRating userAudienceRatingFilter, bool? visible, string sortBy, bool sortAscending)
        {
            lock (_lock)
            {
                HashSet<Guid> found = new HashSet<Guid>(Passing(category, genre, participants, searchTerms, Guid.Empty, userAudienceRatingFilter, visible).Select(p => p.Guid));
                return Page(Sort(_mediums.Values.Where(m => m.Programs.Any(found.Contains)), sortBy, "Title", sortAscending), start, count, out total);
            }
        }

        public int TotalVMediums()
        {
            lock (_lock)
                return _mediums.Count;
        }

        #endregion
    }
}
