#!/usr/bin/env python3
"""Recomputes pending.props: the files of the chosen copies that don't compile yet, so the build holds every file
that does. Drops the files with errors, and then those that fail for want of them, until the rest compiles.
Run from Library/: python3 pending.py  (the whole chosen set: WholeSet=true ../../shared/tools/alldiag/run WordGlue4.csproj)"""
import fcntl, os, re, subprocess
here = os.path.dirname(os.path.abspath(__file__))
tool = os.path.join(here, "..", "..", "shared", "tools", "alldiag", "run")

def write(files):
    items = "".join(f'    <Compile Remove="{f}" />\n' for f in sorted(files))
    with open(os.path.join(here, "pending.props"), "w") as fh:
        fh.write("<Project>\n  <!-- Files of the chosen copies that don't compile yet (python3 pending.py recomputes it; the README says\n"
                 "       what they wait for). WholeSet=true builds them too. -->\n"
                 f"  <ItemGroup Condition=\"'$(WholeSet)' != 'true'\">\n{items}  </ItemGroup>\n</Project>\n")

lock = open(os.path.join("/tmp", "wordglue-pending.lock"), "w")
fcntl.flock(lock, fcntl.LOCK_EX)  # one run at a time
pending = set()
while True:
    write(pending)
    env = dict(os.environ); env.pop("WholeSet", None)
    out = subprocess.run([tool, os.path.join(here, "WordGlue4.csproj")], capture_output=True, text=True, env=env).stdout
    bad = {m.group(1) for m in re.finditer(r"^([^\s(][^(]*\.cs)\(\d+\): CS", out, re.M)}
    if not bad:
        break
    pending |= bad
print(f"{len(pending)} files pending; {out.strip().splitlines()[-1]}")
