ST
**DSTV-NC-VERSION-8-SENDER-SYSTEM=DStV Assistant
**DSTV-NC-VERSION-8-SENDER-SYSTEM-RELEASE=
**DSTV-NC-VERSION-8-SENDER-FIRMA=Zenledex
**DSTV-NC-VERSION-8-SENDER-USER=
**DSTV-NC-VERSION-8-EINZELTEILNR=POSITIONSNR
**DSTV-NC-VERSION-8-POSITIONIERUNG=PRO-AUFTRAG
  A100
  Z2
  P2
  8
  S355J2H
  1
  RR100*60*4
  M
  1000.00
   100.00
    60.00
     4.00
     4.00
     4.00
     9.20
     0.32
     0.00
     0.00
     0.00
     0.00
  tube
  
  
  
AK
  v    0.00    0.00  0.00
  v 1000.00    0.00  0.00
  v 1000.00  100.00  0.00
  v    0.00  100.00  0.00
  v    0.00    0.00  0.00
BO
  v 300.00  50.00  13.00 0.00
AK
  h    0.00    0.00  0.00
  h    0.00  100.00  0.00
  h 1000.00  100.00  0.00
  h 1000.00    0.00  0.00
  h    0.00    0.00  0.00
AK
  o    0.00   0.00  0.00
  o    0.00  60.00  0.00
  o 1000.00  60.00  0.00
  o 1000.00   0.00  0.00
  o    0.00   0.00  0.00
AK
  u    0.00   0.00  0.00
  u 1000.00   0.00  0.00
  u 1000.00  60.00  0.00
  u    0.00  60.00  0.00
  u    0.00   0.00  0.00
EN