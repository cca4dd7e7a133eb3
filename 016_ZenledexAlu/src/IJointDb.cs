/*
 * Stores T joints and feet. Drafts come in through AddTJoint or AddFoot, along with callbacks that
 * settle names; the result is a nullable Guid. Matching queries filter by a situation and a
 * BeamIdFilter. Joints and parts are found or deleted by name, part file name or Guid. History is
 * kept as (Guid, string) pairs. The Push methods take finished data rather than drafts and hand
 * back history entries and part name conflicts through out lists. The remote uid and the
 * write-access flag are plain get/set pairs.
 */
using System;
using System.Collections.Generic;

namespace Zenledex.Alu
{
    public interface IJointDb
    {
        Guid? AddTJoint(IJointDraft data, TSituation situation, IAddJointCallbacks callbacks);
        /// <summary>
        /// Only T joint matching has ignoreAngle, which is false by default; MatchingFeet has no
        /// such switch.
        /// </summary>
        IEnumerable<TJointData> MatchingTJoints(TSituation situation, BeamIdFilter beamIdFilter, bool ignoreAngle = false);
        Guid? AddFoot(IJointDraft data, FootSituation situation, IAddJointCallbacks callbacks);
        IEnumerable<FootData> MatchingFeet(FootSituation situation, BeamIdFilter beamIdFilter);

        void DeleteJointByName(String name);
        bool DeletePartByFileName(string partFileName, bool deleteJoints = false);

        TJointData TJointByName(String name);
        FootData FootByName(String name);

        (TJointData TJointData, RawTJointSituation Situation) TJointData(Guid uid);
        (FootData FootData, AluBeamId BeamId) FootData(Guid uid);

        List<String> JointNamesByPartFileName(String partFileName);

        IEnumerable<String> AllPartFileNames();
        IEnumerable<String> AllJointNamesOfType(JointType? type);

        void AddHistoryEntries(IEnumerable<(Guid, string)> entries);
        Dictionary<Guid, string> GetHistory();

        /// <summary>
        /// Each Push method returns its history entries for the caller to store, for example
        /// through AddHistoryEntries.
        /// </summary>
        bool PushAddTJoint(TJointData data, RawTJointSituation situation, out List<(Guid, string)> historyEntries, out List<string> partNameConflicts);
        bool PushAddFoot(FootData data, AluBeamId beamId, out List<(Guid, string)> historyEntries, out List<string> partNameConflicts);
        void PushDeleteJoint(Guid uid, out List<(Guid, string)> historyEntries);
        bool PushDeletePart(Guid uid, out List<(Guid, string)> historyEntries);

        Guid? GetRemoteUid();
        void SetRemoteUid(Guid? uid);
        IList<JointStub> GetAllJoints(JointType? type = null);
        JointType? GetJointType(Guid uid);

        bool GetRemoteWriteAccess();
        void SetRemoteWriteAccess(bool allowed);

        String GetPartFileName(Guid uid);
        Guid? GetPartUid(String fileName);
    }
}
