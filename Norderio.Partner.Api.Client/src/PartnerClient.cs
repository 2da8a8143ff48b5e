/*
 * Aggregates the seven area APIs (cases, users, evidence, transcription, e-forms, categories,
 * media) into one IPartnerClient entry point. The constructor validates and assigns them one at a
 * time in parameter order, and the resulting properties are getter-only, so a constructed client
 * always holds seven non-null references.
 */
namespace Norderio.Partner.Api.Client;

public class PartnerClient : IPartnerClient
{
    public PartnerClient(ICasesApi casesApi,
                         IUsersApi users,
                         IEvidenceApi evidence,
                         ITranscriptionApi transcription,
                         IEformsApi eforms,
                         ICategoriesApi categories,
                         IMediaApi media)
    {
        // Each area copies its argument into a local, checks it, then assigns; the first null
        // argument throws and the object is never handed out, so earlier assignments are not
        // observable.
        ICasesApi cases = casesApi;
        if (casesApi == null)
            throw new ArgumentNullException("casesApi");
        Cases = cases;
        IUsersApi usersApi = users;
        if (users == null)
            throw new ArgumentNullException("users");
        Users = usersApi;
        IEvidenceApi evidenceApi = evidence;
        if (evidence == null)
            throw new ArgumentNullException("evidence");
        Evidence = evidenceApi;
        ITranscriptionApi transcriptionApi = transcription;
        if (transcription == null)
            throw new ArgumentNullException("transcription");
        Transcription = transcriptionApi;
        IEformsApi eformsApi = eforms;
        if (eforms == null)
            throw new ArgumentNullException("eforms");
        Eforms = eformsApi;
        ICategoriesApi categoriesApi = categories;
        if (categories == null)
            throw new ArgumentNullException("categories");
        Categories = categoriesApi;
        IMediaApi mediaApi = media;
        if (media == null)
            throw new ArgumentNullException("media");
        Media = mediaApi;
    }

    public ICasesApi Cases { get; }
    public IUsersApi Users { get; }
    public IEvidenceApi Evidence { get; }
    public ITranscriptionApi Transcription { get; }
    public IEformsApi Eforms { get; }
    public ICategoriesApi Categories { get; }
    public IMediaApi Media { get; }
}
