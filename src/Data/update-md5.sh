#!/bin/sh
# Recomputes Size and MD5 of every entry of the patch lists from the bundle files, after a bundle
# was changed or an entry added. MD5 as FileMD5Helper writes it: lower-case hex of the file bytes.
cd "$(dirname "$0")/patch/android_1_1_0" && python3 - <<'PY'
import json, hashlib, os
for name in ("BundleInfoFile.txt", "FirstPatchFile.txt"):
    items = json.load(open(name))
    for i in items:
        data = open(os.path.join(i["DirectoryName"], i["BundleName"] + i["BundleExtension"]), "rb").read()
        i["Size"], i["MD5"] = len(data), hashlib.md5(data).hexdigest()
    open(name, "w").write("[\n" + ",\n".join("  " + json.dumps(i) for i in items) + "\n]\n")
PY
